/*
 * Moves an object's position through the Vector3 tween item, choosing the position value kind from
 * a TweenSpace. Overloads turn a curve, ease function or ease type into an ISimulateFunction and
 * carry the space along. The space is then resolved to a value-kind string, and the base item
 * builds the simulator at Play.
 */
using UnityEngine;
using Hive.Simulators;

namespace Hive.Async.Scenarios.Impl
{
    public class MoveTweenScenarioItem : Vector3TweenScenarioItem
    {
        /// <summary>
        /// Takes no duration. With 0 and the EndValue ease, the target position is set on the first
        /// processed frame and the item then completes.
        /// </summary>
        public MoveTweenScenarioItem(object obj, Vector3 endValue, TweenSpace space = TweenSpace.Global, TweenEndValueType endValueType = TweenEndValueType.To)
         : this(obj, endValue, 0, new EaseSimulateFunction(EaseFunctionPerformer.Ease[EaseType.EndValue]), space, endValueType)
        {
        }

        public MoveTweenScenarioItem(object obj, Vector3 endValue, float duration, AnimationCurve curve, TweenSpace space = TweenSpace.Global, TweenEndValueType endValueType = TweenEndValueType.To)
         : this(obj, endValue, duration, new CurveSimulateFunction(curve), space, endValueType)
        {
        }
        
        public MoveTweenScenarioItem(object obj, Vector3 endValue, float duration, EaseFunction ease, TweenSpace space = TweenSpace.Global, TweenEndValueType endValueType = TweenEndValueType.To)
         : this(obj, endValue, duration, new EaseSimulateFunction(ease), space, endValueType)
        {
        }
        
        public MoveTweenScenarioItem(object obj, Vector3 endValue, float duration, EaseType easeType, TweenSpace space = TweenSpace.Global, TweenEndValueType endValueType = TweenEndValueType.To)
         : this(obj, endValue, duration, new EaseSimulateFunction(EaseFunctionPerformer.Ease[easeType]), space, endValueType)
        {
        }
        
        public MoveTweenScenarioItem(object obj, Vector3 endValue, float duration, ISimulateFunction function, TweenSpace space = TweenSpace.Global, TweenEndValueType endValueType = TweenEndValueType.To)
         : this(obj, GetValueKindBySpace(space), endValue, duration, function, endValueType)
        {
        }
        
        /// <summary>
        /// Takes the value kind directly and skips the space mapping, so any Vector3 value kind can
        /// be moved with these settings.
        /// </summary>
        public MoveTweenScenarioItem(object obj, string valueKind, Vector3 endValue, float duration, ISimulateFunction function, TweenEndValueType endValueType = TweenEndValueType.To)
         : base(obj, valueKind, endValue, duration, function, endValueType)
        {
        }

        /// <summary>
        /// Local maps to the local-position kind. Global and any other value fall through to the
        /// default global-position kind.
        /// </summary>
        private static string GetValueKindBySpace(TweenSpace space)
        {
            switch(space)
            {
                case TweenSpace.Local:
                    return "Vector3_TransformLocalPosition";
                default:
                    return "Vector3_TransformGlobalPosition";
            }
        }
    }
}
