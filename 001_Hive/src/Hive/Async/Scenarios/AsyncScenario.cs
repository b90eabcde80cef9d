/*
 * Runs a list of IAsyncScenarioItem one after another on a coroutine started on
 * HiveFoundation.Instance, waiting each frame for the active item to finish before starting the
 * next. State moves from Initialized to Playing, between Playing and Paused, then to Complete, and
 * never back to Initialized, so an instance plays once. Pause is forwarded to the active item, and
 * the callback runs on completion with true when Stop forced it and false on a normal end. The
 * static helpers accept null scenarios so callers can keep an optional reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Hive.TimeUtils;
using UnityEngine;

namespace Hive.Async.Scenarios {
    /// <summary>
    /// Base implementation of IAsyncScenarioItem
    /// </summary>
    public class AsyncScenario : IAsyncScenarioItem, ITimeDependent {

        #region Props
        /// <summary>
        /// Scenario run state 
        /// </summary>
        public AsyncScenarioItemState State { get; protected set; }

        /// <summary>
        /// May contain null entries; the coroutine skips them.
        /// </summary>
        private IList<IAsyncScenarioItem> _scenarioItems;
        /// <summary>
        /// Index of the item being waited on; reset to 0 when the coroutine starts and when it
        /// ends.
        /// </summary>
        private int _activeItemIndex;
        /// <summary>
        /// Kept so Stop can halt the running coroutine.
        /// </summary>
        private IEnumerator _processScenarioInvoke;
        private ITimeManager _timeManager;
        /// <summary>
        /// Optional; receives true from Stop and false on normal completion.
        /// </summary>
        private Action<bool> _callback;
        #endregion

        #region Constructors
        public AsyncScenario() {
            Init(null, null);
        }

        /// <summary>
        /// Copies the array into a new list.
        /// </summary>
        public AsyncScenario(params IAsyncScenarioItem[] scenarioItems) {
            Init(new List<IAsyncScenarioItem>(scenarioItems), null);
        }

        /// <summary>
        /// The list is kept by reference, so items added before Play are run; a null list becomes
        /// an empty one.
        /// </summary>
        public AsyncScenario(IList<IAsyncScenarioItem> scenarioItems) {
            Init(scenarioItems, null);
        }

        public AsyncScenario(IList<IAsyncScenarioItem> scenarioItems, Action<bool> callback) {
            Init(scenarioItems, callback);
        }
        #endregion
        /// <summary>
        /// Getter and Stter for ITimeManager for all sub items
        /// </summary>
        public ITimeManager TimeManager {
            get {
                return _timeManager;
            }
            // Pushes the manager to items implementing ITimeDependent, and nested scenarios pass
            // it further down; items added after this set do not receive it.
            set {
                _timeManager = value;
                for(int i = 0; i < _scenarioItems.Count; i++) {
                    if(_scenarioItems[i] is ITimeDependent) {
                        (_scenarioItems[i] as ITimeDependent).TimeManager = _timeManager;
                    }
                }
            }
        }

        #region Controll
        /// <summary>
        /// Start scenario playing
        /// </summary>
        public void Play() {
            // Only from Initialized, so a second Play or a Play after completion does nothing.
            // StartCoroutine runs the first step immediately, so the first item's Play happens
            // inside this call.
            if(State == AsyncScenarioItemState.Initialized) {
                State = AsyncScenarioItemState.Playing;
                HiveFoundation.Instance.StartCoroutine(_processScenarioInvoke = ProcessScenarioCoroutine());
            }
        }

        /// <summary>
        /// Set scenario paused state
        /// </summary>
        /// <param name="state">state</param>
        public void SetPause(bool state) {
            // Pausing works only from Playing and resuming only from Paused; the active item is
            // paused or resumed along with the scenario.
            if(state) {
                if(State == AsyncScenarioItemState.Playing) {
                    State = AsyncScenarioItemState.Paused;
                    if(_scenarioItems[_activeItemIndex] != null) {
                        _scenarioItems[_activeItemIndex].SetPause(true);
                    }
                }
            } else if(State == AsyncScenarioItemState.Paused) {
                State = AsyncScenarioItemState.Playing;
                if(_scenarioItems[_activeItemIndex] != null) {
                    _scenarioItems[_activeItemIndex].SetPause(false);
                }
            }
        }

        /// <summary>
        /// Stops scenario playing.
        /// </summary>
        public void Stop() {
            // Stops every incomplete item, not only the active one, so an ActionScenarioItem not
            // yet reached is marked complete and its action never runs. A second Stop does nothing
            // because the state is already Complete.
            if(State != AsyncScenarioItemState.Complete) {
                foreach(var item in _scenarioItems) {
                    if(item != null && !item.IsComplete()) {
                        item.Stop();
                    }
                }
                // The coroutine is halted only while one is running and the host still exists.
                if(null != _processScenarioInvoke && null != HiveFoundation.Instance) {
                    HiveFoundation.Instance.StopCoroutine(_processScenarioInvoke);
                    _processScenarioInvoke = null;
                }
                // Reports true so the callback can tell a forced stop from a normal end.
                Complite(true);
            }
        }
        #endregion

        #region IsComplete
        /// <summary>
        /// Check if playing completed.
        /// </summary>
        public bool IsComplete() {
            return AsyncScenarioItemState.Complete == this.State;
        }
        #endregion

        #region Private Methods
        private void Init(IList<IAsyncScenarioItem> scenarioItems, Action<bool> callback) {
            _scenarioItems = scenarioItems ?? new List<IAsyncScenarioItem>();
            _callback = callback;
            _activeItemIndex = 0;
            State = AsyncScenarioItemState.Initialized;
        }

        /// <summary>
        /// Trace for [A, null, B]: A is played and waited on, the null entry is skipped, B is
        /// played and waited on, then the scenario completes with false. While paused, the loop
        /// holds between items so the next one does not start.
        /// </summary>
        private IEnumerator ProcessScenarioCoroutine() {
            _activeItemIndex = 0;
            while(_activeItemIndex < _scenarioItems.Count) {
                IAsyncScenarioItem activeItem = _scenarioItems[_activeItemIndex];
                if(activeItem != null) {
                    activeItem.Play();
                    // A pause set while the previous item was finishing carries over to the item
                    // just started.
                    if(State == AsyncScenarioItemState.Paused) {
                        activeItem.SetPause(true);
                    }
                    while(!activeItem.IsComplete()) {
                        yield return null;
                    }
                }
                // Holds here while paused so the next item waits for resume.
                while(State == AsyncScenarioItemState.Paused) {
                    yield return null;
                }
                // Ends early if the scenario has already been marked complete.
                if(IsComplete()) {
                    break;
                }
                _activeItemIndex++;
            }
            _activeItemIndex = 0;
            // A Stop from inside an item has already completed the scenario and called back.
            if(!IsComplete()) {
                Complite(false);
            }
            _processScenarioInvoke = null;
        }

        /// <summary>
        /// State is set before the callback so the callback already sees IsComplete true.
        /// </summary>
        private void Complite(bool force) {
            State = AsyncScenarioItemState.Complete;
            if(null != _callback) {
                _callback(force);
            }
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Stops the previous scenario first, firing its callback with true, and only then calls
        /// the provider and plays the new one.
        /// </summary>
        public static AsyncScenario Play(AsyncScenario prviousInstance, Func<AsyncScenario> scenarioProvider) {
            Stop(prviousInstance);
            return Play(scenarioProvider());
        }

        public static AsyncScenario Play(AsyncScenario scenario) {
            if(null != scenario) {
                scenario.Play();
            }

            return scenario;
        }

        /// <summary>
        /// The provider must be non-null; a null scenario it returns is passed through unplayed.
        /// </summary>
        public static AsyncScenario Play(Func<AsyncScenario> scenarioProvider) {
            return Play(scenarioProvider());
        }

        /// <summary>
        /// Returns true only when the call actually changes the state; for example, pausing a
        /// scenario that is already paused returns false.
        /// </summary>
        public static bool SetPause(AsyncScenario scenario, bool state) {
            if(null != scenario) {
                if(state) {
                    if(scenario.State == AsyncScenarioItemState.Playing) {
                        scenario.SetPause(true);
                        return true;
                    }
                } else {
                    if(scenario.State == AsyncScenarioItemState.Paused) {
                        scenario.SetPause(false);
                        return true;
                    }
                }
            }
            return false;
        }

        public static void Stop(AsyncScenario scenario) {
            if(null != scenario) {
                scenario.Stop();
            }
        }

        public static bool IsPlaying(AsyncScenario scenario) {
            return null != scenario && AsyncScenarioItemState.Playing == scenario.State;
        }

        public static bool IsPlayingOrPaused(AsyncScenario scenario) {
            return null != scenario && (AsyncScenarioItemState.Playing == scenario.State || AsyncScenarioItemState.Paused == scenario.State);
        }

        public static bool IsComplete(AsyncScenario scenario) {
            return null != scenario && scenario.IsComplete();
        }

        /// <summary>
        /// Null counts as complete, so a caller can test for "nothing running" with one check.
        /// </summary>
        public static bool IsNullOrComplete(AsyncScenario scenario) {
            return null == scenario || scenario.IsComplete();
        }

        public static bool IsPaused(AsyncScenario scenario) {
            return null != scenario && AsyncScenarioItemState.Paused == scenario.State;
        }
        #endregion
    }
}
