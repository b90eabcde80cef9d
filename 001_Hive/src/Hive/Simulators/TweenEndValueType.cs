/*
 * How a tween's end value is given: To, Shift or On, with To as implicit zero.
 */
namespace Hive.Simulators
{
    public enum TweenEndValueType
    {
        To,
        Shift,
        On
    }
}
