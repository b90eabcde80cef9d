/*
 * Scales an object through the Vector3 tween item, choosing a scale value kind from a TweenSpace.
 * Overloads convert the easing argument into an ISimulateFunction and forward the space until it
 * becomes a value-kind string. The base item then builds the simulator at Play.
 */
using UnityEngine;
using Hive.Simulators;

namespace Hive.Async.Scenarios.Impl
{
    public class ScaleTweenScenarioItem : Vector3TweenScenarioItem
    {
        /// <summary>
        /// The space defaults to Local here, unlike the move and rotate items. With duration 0 and
        /// the EndValue ease, the scale is applied on the first processed frame.
        /// </summary>
        public ScaleTweenScenarioItem(object obj, Vector3 endValue, TweenSpace space = TweenSpace.Local, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, endValue, 0, new EaseSimulateFunction(EaseFunctionPerformer.Ease[EaseType.EndValue]), space, endValueType)
        {
        }
        
        public ScaleTweenScenarioItem(object obj, Vector3 endValue, float duration, AnimationCurve curve, TweenSpace space = TweenSpace.Local, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, endValue, duration, new CurveSimulateFunction(curve), space, endValueType)
        {
        }
        
        public ScaleTweenScenarioItem(object obj, Vector3 endValue, float duration, EaseFunction ease, TweenSpace space = TweenSpace.Local, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, endValue, duration, new EaseSimulateFunction(ease), space, endValueType)
        {
        }
        
        public ScaleTweenScenarioItem(object obj, Vector3 endValue, float duration, EaseType easeType, TweenSpace space = TweenSpace.Local, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, endValue, duration, new EaseSimulateFunction(EaseFunctionPerformer.Ease[easeType]), space, endValueType)
        {
        }
        
        public ScaleTweenScenarioItem(object obj, Vector3 endValue, float duration, ISimulateFunction function, TweenSpace space = TweenSpace.Local, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, GetValueKindBySpace(space), endValue, duration, function, endValueType)
        {
        }
        
        /// <summary>
        /// Takes the value kind directly and skips the space mapping, for driving some other
        /// Vector3 value kind.
        /// </summary>
        public ScaleTweenScenarioItem(object obj, string valueKind, Vector3 endValue, float duration, ISimulateFunction function, TweenEndValueType endValueType = TweenEndValueType.To)
            : base(obj, valueKind, endValue, duration, function, endValueType)
        {
        }

        /// <summary>
        /// Local gives the local-scale kind. Global and any other value fall through to the
        /// global-scale kind.
        /// </summary>
        private static string GetValueKindBySpace(TweenSpace space)
        {
            switch(space)
            {
                case TweenSpace.Local:
                    return "Vector3_TransformLocalScale";
                default:
                    return "Vector3_TransformGlobalScale";
            }
        }
    }
}
