/*
 * Selects an easing or curve function, with zero meaning undefined.
 */
namespace Hive.Simulators
{
    public enum SimulateFunctionType
    {
        Undefined = 0,
        Easing,
        Curve
    }
}
