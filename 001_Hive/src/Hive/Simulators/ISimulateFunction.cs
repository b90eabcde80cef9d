/*
 * Object form of the same four-argument time, start, end and duration function.
 */
namespace Hive.Simulators
{
    public interface ISimulateFunction
    {
        float Invoke(float time, float startValue, float endValue, float duration);
    }
}
