/*
 * A source of frame and fixed-step delta times as floats.
 */
namespace Hive.TimeUtils
{
    public interface ITimeManager
    {
        float GetDeltaTime();
        float GetFixedDeltaTime();
    }
}
