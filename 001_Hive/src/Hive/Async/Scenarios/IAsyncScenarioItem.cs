/*
 * A scenario step that can be played, paused or unpaused, stopped, and polled for completion.
 */
namespace Hive.Async.Scenarios
{
    public interface IAsyncScenarioItem : IAsyncOperation
    {
        void Play();
        void SetPause(bool state);
        void Stop();
    }
}
