/*
 * Tweens a single float value kind on an object by building a FloatTweenSimulator when the item is
 * played. The overloads differ only in how the easing is given and whether a value kind is named.
 * Each chains to the final constructor, which hands a simulator factory and the duration to the
 * base item.
 */
using UnityEngine;
using Hive.Simulators;

namespace Hive.Async.Scenarios.Impl
{
    public class FloatTweenScenarioItem : SimulatorScenarioItem
    {
        /// <summary>
        /// With duration 0 and the EndValue ease, the first processed frame already reaches the end
        /// time. endValue is applied at once and the item completes.
        /// </summary>
        public FloatTweenScenarioItem(object obj, string valueKind, float endValue, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, valueKind, endValue, 0, new EaseSimulateFunction(EaseFunctionPerformer.Ease[EaseType.EndValue]), endValueType)
        {
        }
        
        public FloatTweenScenarioItem(object obj, string valueKind, float endValue, float duration, AnimationCurve curve, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, valueKind, endValue, duration, new CurveSimulateFunction(curve), endValueType)
        {
        }
        
        /// <summary>
        /// This overload, and the EaseType overload below that also takes no value kind, pass null
        /// as the value kind to FloatTweenSimulator.
        /// </summary>
        public FloatTweenScenarioItem(object obj, float endValue, float duration, EaseFunction ease, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, null, endValue, duration, new EaseSimulateFunction(ease), endValueType)
        {
        }
        
        public FloatTweenScenarioItem(object obj, string valueKind, float endValue, float duration, EaseFunction ease, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, valueKind, endValue, duration, new EaseSimulateFunction(ease), endValueType)
        {
        }
        
        public FloatTweenScenarioItem(object obj, string valueKind, float endValue, float duration, EaseType easeType, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, valueKind, endValue, duration, new EaseSimulateFunction(EaseFunctionPerformer.Ease[easeType]), endValueType)
        {
        }
        
        public FloatTweenScenarioItem(object obj, float endValue, float duration, EaseType easeType, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, null, endValue, duration, new EaseSimulateFunction(EaseFunctionPerformer.Ease[easeType]), endValueType)
        {
        }
        
        /// <summary>
        /// All other overloads land here. The lambda captures the arguments, so the simulator is
        /// created only at Play and not during construction.
        /// </summary>
        public FloatTweenScenarioItem(object obj, string valueKind, float endValue, float duration, ISimulateFunction function, TweenEndValueType endValueType = TweenEndValueType.To)
            : base(() => new FloatTweenSimulator(obj, valueKind, endValue, duration, function, endValueType), duration)
        {
        }
    }
}
