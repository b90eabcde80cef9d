/*
 * Tweens an object's alpha by reusing the float tween item with the value kind fixed to
 * main-colour alpha. Each overload turns its easing argument into an ISimulateFunction and chains
 * down to the last constructor, which passes everything to the float base.
 */
using UnityEngine;
using Hive.Simulators;

namespace Hive.Async.Scenarios.Impl
{
    public class AlphaTweenScenarioItem : FloatTweenScenarioItem
    {
        /// <summary>
        /// Takes no duration. It passes 0 with the EndValue ease, so the base item applies the end
        /// value on the first frame it processes and then completes.
        /// </summary>
        public AlphaTweenScenarioItem(object obj, float endValue, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, endValue, 0, new EaseSimulateFunction(EaseFunctionPerformer.Ease[EaseType.EndValue]), endValueType)
        {
        }

        public AlphaTweenScenarioItem(object obj, float endValue, float duration, AnimationCurve curve, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, endValue, duration, new CurveSimulateFunction(curve), endValueType)
        {
        }

        public AlphaTweenScenarioItem(object obj, float endValue, float duration, EaseFunction ease, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, endValue, duration, new EaseSimulateFunction(ease), endValueType)
        {
        }

        public AlphaTweenScenarioItem(object obj, float endValue, float duration, EaseType easeType, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, endValue, duration, new EaseSimulateFunction(EaseFunctionPerformer.Ease[easeType]), endValueType)
        {
        }

        /// <summary>
        /// Fixes the value kind to Float_MainColorAlpha. Call the next constructor to target a
        /// different float with the same settings.
        /// </summary>
        public AlphaTweenScenarioItem(object obj, float endValue, float duration, ISimulateFunction function, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, "Float_MainColorAlpha", endValue, duration, function, endValueType)
        {
        }

        public AlphaTweenScenarioItem(object obj, string valueKind, float endValue, float duration, ISimulateFunction function, TweenEndValueType endValueType = TweenEndValueType.To)
            : base(obj, valueKind, endValue, duration, function, endValueType)
        {
        }
    }
}
