/*
 * Lifecycle states of a scenario item, with Undefined as the zero default.
 */
namespace Hive.Async.Scenarios
{
    public enum AsyncScenarioItemState
    {
        Undefined = 0,
        Initialized,
        Playing,
        Paused,
        Complete,
    }
}
