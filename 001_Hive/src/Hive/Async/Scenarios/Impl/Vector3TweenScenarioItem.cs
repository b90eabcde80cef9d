/*
 * Tweens a Vector3 value kind on an object by having the shared simulator item build a
 * Vector3TweenSimulator when played. The curve, ease-function and ease-type overloads each convert
 * their easing into an ISimulateFunction and chain to the last constructor.
 */
using UnityEngine;
using Hive.Simulators;

namespace Hive.Async.Scenarios.Impl
{
    public class Vector3TweenScenarioItem : SimulatorScenarioItem
    {
        public Vector3TweenScenarioItem(object obj, string valueKind, Vector3 endValue, float duration, AnimationCurve curve, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, valueKind, endValue, duration, new CurveSimulateFunction(curve), endValueType)
        {
        }
        
        public Vector3TweenScenarioItem(object obj, string valueKind, Vector3 endValue, float duration, EaseFunction ease, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, valueKind, endValue, duration, new EaseSimulateFunction(ease), endValueType)
        {
        }
        
        public Vector3TweenScenarioItem(object obj, string valueKind, Vector3 endValue, float duration, EaseType easeType, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, valueKind, endValue, duration, new EaseSimulateFunction(EaseFunctionPerformer.Ease[easeType]), endValueType)
        {
        }
        
        /// <summary>
        /// The move and scale items end here as well. The lambda delays creating the simulator
        /// until Play, and the duration goes to the base to time the stop.
        /// </summary>
        public Vector3TweenScenarioItem(object obj, string valueKind, Vector3 endValue, float duration, ISimulateFunction function, TweenEndValueType endValueType = TweenEndValueType.To)
            : base(() => new Vector3TweenSimulator(obj, valueKind, endValue, duration, function, endValueType), duration)
        {
        }
    }
}
