/*
 * An object whose time manager can be read and replaced through a property.
 */
namespace Hive.TimeUtils
{
    public interface ITimeDependent
    {
        ITimeManager TimeManager { get; set; }
    }
}
