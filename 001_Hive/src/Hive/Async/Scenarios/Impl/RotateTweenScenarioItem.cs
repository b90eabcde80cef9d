/*
 * Rotates an object by driving a QuaternionTweenSimulator, with a Vector3 end value, from the
 * shared simulator item. Unlike the move and scale items, it derives from SimulatorScenarioItem
 * directly. It has two terminal constructors: one maps a TweenSpace to an angle value kind, the
 * other uses the value kind as given. Both defer building the simulator to Play through a lambda.
 */
using UnityEngine;
using Hive.Simulators;

namespace Hive.Async.Scenarios.Impl
{
    public class RotateTweenScenarioItem : SimulatorScenarioItem
    {
        /// <summary>
        /// Duration 0 with the EndValue ease applies the rotation on the first processed frame,
        /// after which the item completes.
        /// </summary>
        public RotateTweenScenarioItem(object obj, Vector3 endValue, TweenSpace space = TweenSpace.Global, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, endValue, 0, new EaseSimulateFunction(EaseFunctionPerformer.Ease[EaseType.EndValue]), space, endValueType)
        {
        }
        
        public RotateTweenScenarioItem(object obj, Vector3 endValue, float duration, AnimationCurve curve, TweenSpace space = TweenSpace.Global, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, endValue, duration, new CurveSimulateFunction(curve), space, endValueType)
        {
        }
        
        public RotateTweenScenarioItem(object obj, Vector3 endValue, float duration, EaseFunction ease, TweenSpace space = TweenSpace.Global, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, endValue, duration, new EaseSimulateFunction(ease), space, endValueType)
        {
        }
        
        public RotateTweenScenarioItem(object obj, Vector3 endValue, float duration, EaseType easeType, TweenSpace space = TweenSpace.Global, TweenEndValueType endValueType = TweenEndValueType.To)
            : this(obj, endValue, duration, new EaseSimulateFunction(EaseFunctionPerformer.Ease[easeType]), space, endValueType)
        {
        }
        
        /// <summary>
        /// GetValueKindBySpace runs inside the lambda, so the space is turned into a value kind
        /// only when the item plays.
        /// </summary>
        public RotateTweenScenarioItem(object obj, Vector3 endValue, float duration, ISimulateFunction function, TweenSpace tweenSpace = TweenSpace.Global, TweenEndValueType endValueType = TweenEndValueType.To)
            : base(() => new QuaternionTweenSimulator(obj, GetValueKindBySpace(tweenSpace), endValue, duration, function, endValueType), duration)
        {
        }

        public RotateTweenScenarioItem(object obj, string valueKind, Vector3 endValue, float duration, ISimulateFunction function, TweenEndValueType endValueType = TweenEndValueType.To)
            : base(() => new QuaternionTweenSimulator(obj, valueKind, endValue, duration, function, endValueType), duration)
        {
        }

        /// <summary>
        /// Local selects the local-angle kind. Global and any other value get the global-angle
        /// kind.
        /// </summary>
        private static string GetValueKindBySpace(TweenSpace space)
        {
            switch(space)
            {
                case TweenSpace.Local:
                    return "Quaternion_TransformLocalAngle";
                default:
                    return "Quaternion_TransformGlobalAngle";
            }
        }
    }
}
