/*
 * Wraps a coroutine as a scenario item whose enumerator is created only on Play and then stepped
 * by a driver coroutine on HiveFoundation. The driver calls MoveNext itself, which lets SetPause
 * hold the inner coroutine between steps. State moves from Initialized to Playing and Paused, then
 * Complete, and Stop can end it at any point.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Hive.Async.Scenarios.Impl
{
    public class LazyCoroutineScenarioItem : IAsyncScenarioItem
    {
        private readonly Func<IEnumerator> _func;

        private IEnumerator _coroutine;
        private AsyncScenarioItemState _state;

        /// <summary>
        /// Handle of the driver coroutine, kept so that Stop can halt it. It stays null if Play
        /// never started a driver.
        /// </summary>
        private Coroutine _wait;

        public LazyCoroutineScenarioItem(Func<IEnumerator> func)
        {
            _func = func;
            _state = AsyncScenarioItemState.Initialized;
        }

        public bool IsComplete()
        {
            return AsyncScenarioItemState.Complete == _state;
        }

        public void Play()
        {
            if(_state == AsyncScenarioItemState.Initialized)
            {
                _state = AsyncScenarioItemState.Playing;
                _coroutine = _func?.Invoke();
                // If the factory is null or returns null, the item completes immediately instead
                // of starting a driver.
                if(null == _coroutine)
                {
                    Stop();
                    return;
                }
                _wait = HiveFoundation.Instance.StartCoroutine(processCoroutineControl());
            }
        }

        public void Stop()
        {
            if(_state != AsyncScenarioItemState.Complete)
            {
                _state = AsyncScenarioItemState.Complete;
                if(null != _wait)
                    HiveFoundation.Instance.StopCoroutine(_wait);
            }
        }

        public void SetPause(bool pause)
        {
            if(pause)
            {
                if(_state == AsyncScenarioItemState.Playing)
                    _state = AsyncScenarioItemState.Paused;
            }
            else
            {
                if(_state == AsyncScenarioItemState.Paused)
                    _state = AsyncScenarioItemState.Playing;
            }
        }

        private IEnumerator processCoroutineControl()
        {
            while(true)
            {
                if(_state == AsyncScenarioItemState.Paused)
                {
                    yield return null;
                }
                else
                {
                    // Pause is checked only between steps. If the inner coroutine is waiting on a
                    // yield instruction, that wait finishes before the pause takes hold.
                    if(!_coroutine.MoveNext())
                        break;
                    yield return _coroutine.Current;
                }
            }

            _state = AsyncScenarioItemState.Complete;
        }
    }
}
