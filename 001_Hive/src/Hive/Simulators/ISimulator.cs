/*
 * Something advanced by calling Simulate with a time value.
 */
namespace Hive.Simulators
{
    public interface ISimulator
    {
        void Simulate(float time);
    }
}
