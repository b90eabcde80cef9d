/*
 * Tweens a Color on an object through a ColorTweenSimulator that the shared simulator item runs.
 * Overloads convert a curve, ease function or ease type into an ISimulateFunction and end in the
 * constructor that takes an explicit value kind.
 */
using UnityEngine;
using Hive.Simulators;

namespace Hive.Async.Scenarios.Impl
{
    public class ColorTweenScenarioItem : SimulatorScenarioItem
    {
        /// <summary>
        /// With duration 0 and the EndValue ease, the colour is set to endValue on the first
        /// processed frame, and the item then completes.
        /// </summary>
        public ColorTweenScenarioItem(object obj, Color endValue, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, endValue, 0, new EaseSimulateFunction(EaseFunctionPerformer.Ease[EaseType.EndValue]), endValueType)
        {
        }
        
        public ColorTweenScenarioItem(object obj, Color endValue, float duration, AnimationCurve curve, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, endValue, duration, new CurveSimulateFunction(curve), endValueType)
        {
        }
        
        public ColorTweenScenarioItem(object obj, Color endValue, float duration, EaseFunction ease, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, endValue, duration, new EaseSimulateFunction(ease), endValueType)
        {
        }
        
        public ColorTweenScenarioItem(object obj, Color endValue, float duration, EaseType easeType, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, endValue, duration, new EaseSimulateFunction(EaseFunctionPerformer.Ease[easeType]), endValueType)
        {
        }
        
        public ColorTweenScenarioItem(object obj, Color endValue, float duration, ISimulateFunction function, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, "Color_Main", endValue, duration, function, endValueType)
        {
        }
        
        /// <summary>
        /// The simulator is built inside a lambda, so it is created when the item plays rather than
        /// here. The duration goes to the base separately so the item knows when to stop.
        /// </summary>
        public ColorTweenScenarioItem(object obj, string valueKind, Color endValue, float duration, ISimulateFunction function, TweenEndValueType endValueType = TweenEndValueType.To)
            : base(() => new ColorTweenSimulator(obj, valueKind, endValue, duration, function, endValueType), duration)
        {
        }
    }
}
