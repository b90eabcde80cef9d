/*
 * Local or global space, numbered 1 and 2, so zero matches neither.
 */
namespace Hive.Simulators
{
    public enum TweenSpace
    {
        Local = 1,
        Global = 2,
    }
}
