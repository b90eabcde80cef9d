/*
 * Easing signature that maps current time, start, end and duration to a value.
 */
namespace Hive.Simulators
{
    public delegate float EaseFunction(float curTime, float startValue, float endValue, float duration);
}
