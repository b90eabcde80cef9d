/*
 * Adapts an EaseFunction to ISimulateFunction by evaluating it on normalized time.
 */
namespace Hive.Simulators
{
    public class EaseSimulateFunction : ISimulateFunction
    {
        private readonly EaseFunction _function;

        public EaseSimulateFunction(EaseFunction function)
        {
            _function = function;
        }

        public float Invoke(float time, float startValue, float endValue, float duration)
        {
            // The ease runs over a unit range and duration, and its result is scaled into
            // start-to-end.
            return duration == 0
                       ? endValue
                       : _function.Invoke(time / duration, 0, 1, 1) * (endValue - startValue) + startValue;
        }
    }

}
