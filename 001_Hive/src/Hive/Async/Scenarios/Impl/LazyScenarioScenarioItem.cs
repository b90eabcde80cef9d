/*
 * Defers building a nested AsyncScenario until Play, then runs it wrapped in a one-item scenario.
 * Stop, pause and completion queries are forwarded to that running scenario.
 */
using System;

namespace Hive.Async.Scenarios.Impl
{
    public class LazyScenarioScenarioItem : IAsyncScenarioItem
    {
        private readonly Func<AsyncScenario> _func;
        private AsyncScenario _asyncScenario;

        public LazyScenarioScenarioItem(Func<AsyncScenario> func)
        {
            _func = func;
        }

        public bool IsComplete()
        {
            return AsyncScenario.IsComplete(_asyncScenario);
        }

        public void Play()
        {
            if(null == _asyncScenario)
            {
                var scenario = _func?.Invoke();
                // The built scenario serves as the single item of a new AsyncScenario. The value
                // AsyncScenario.Play returns is stored for the later calls.
                _asyncScenario = AsyncScenario.Play(new AsyncScenario(new IAsyncScenarioItem[] { scenario }));
            }
        }

        public void Stop()
        {
            AsyncScenario.Stop(_asyncScenario);
        }

        public void SetPause(bool pause)
        {
            AsyncScenario.SetPause(_asyncScenario, pause);
        }
    }
}
