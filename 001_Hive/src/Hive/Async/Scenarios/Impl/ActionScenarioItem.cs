/*
 * Scenario item that runs its action synchronously inside Play and counts as complete as soon as
 * Play returns. Pause does nothing, and Stop before Play marks it complete so the action never
 * runs.
 */
using System;

namespace Hive.Async.Scenarios.Impl {
    /// <summary>
    /// Action scenario item implementation
    /// </summary>
    public class ActionScenarioItem : IAsyncScenarioItem {

        private readonly Action _action;
        private AsyncScenarioItemState _state;

        public ActionScenarioItem(Action action) {
            _action = action;
            _state = AsyncScenarioItemState.Initialized;
        }

        public void Play() {
            if(_state == AsyncScenarioItemState.Initialized) {
                _state = AsyncScenarioItemState.Playing;
                // If the action throws, the state stays Playing and IsComplete stays false.
                _action();
                _state = AsyncScenarioItemState.Complete;
            }
        }

        public void Stop() {
            _state = AsyncScenarioItemState.Complete;
        }

        public void SetPause(bool state) {
        }

        public bool IsComplete() {
            return AsyncScenarioItemState.Complete == _state;
        }
    }
}
