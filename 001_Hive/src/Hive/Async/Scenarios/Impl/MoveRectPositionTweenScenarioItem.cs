/*
 * Tweens a rect position by fixing the Vector2 tween item's value kind to Vector2_RectPosition.
 * Each overload converts its easing argument into an ISimulateFunction and chains down to the
 * constructor that takes a value kind, which passes everything to the base.
 */
using UnityEngine;
using Hive.Simulators;

namespace Hive.Async.Scenarios.Impl
{
    public class MoveRectPositionTweenScenarioItem : Vector2TweenScenarioItem
    {
        /// <summary>
        /// Duration 0 with the EndValue ease makes the move instant. The end position is applied on
        /// the first processed frame and the item completes.
        /// </summary>
        public MoveRectPositionTweenScenarioItem(object obj, Vector2 endValue, TweenSpace space = TweenSpace.Global, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, endValue, 0, new EaseSimulateFunction(EaseFunctionPerformer.Ease[EaseType.EndValue]), endValueType)
        {
        }

        public MoveRectPositionTweenScenarioItem(object obj, Vector2 endValue, float duration, AnimationCurve curve, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, endValue, duration, new CurveSimulateFunction(curve), endValueType)
        {
        }
        
        public MoveRectPositionTweenScenarioItem(object obj, Vector2 endValue, float duration, EaseFunction ease, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, endValue, duration, new EaseSimulateFunction(ease), endValueType)
        {
        }
        
        public MoveRectPositionTweenScenarioItem(object obj, Vector2 endValue, float duration, EaseType easeType, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, endValue, duration, new EaseSimulateFunction(EaseFunctionPerformer.Ease[easeType]), endValueType)
        {
        }
        
        public MoveRectPositionTweenScenarioItem(object obj, Vector2 endValue, float duration, ISimulateFunction function, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, "Vector2_RectPosition", endValue, duration, function, endValueType)
        {
        }

        /// <summary>
        /// Call this overload directly to drive a different Vector2 value kind with the same easing
        /// and end-value settings.
        /// </summary>
        public MoveRectPositionTweenScenarioItem(object obj, string valueKind, Vector2 endValue, float duration, ISimulateFunction function, TweenEndValueType endValueType = TweenEndValueType.To)
            : base(obj, valueKind, endValue, duration, function, endValueType)
        {

        }
    }
}
