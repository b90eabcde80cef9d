/*
 * Plays all child items at once and counts as complete only when every child is complete. Pause,
 * stop and the time manager are forwarded to every child. Null children are removed in the
 * constructor, so the later loops need no null checks. With no children, IsComplete is true
 * immediately, even before Play.
 */
using System.Collections.Generic;
using Hive.TimeUtils;

namespace Hive.Async.Scenarios.Impl {
    /// <summary>
    /// Scenario consisted of list of scenarios items which must be executed at the same time
    /// </summary>
    public class CompositeScenarioItem : IAsyncScenarioItem, ITimeDependent {

        private IList<IAsyncScenarioItem> _items;
        private ITimeManager _timeManager;
        private AsyncScenarioItemState _state;

        /// <summary>
        /// Copies the sequence into a new list, so the caller's collection is left unchanged.
        /// </summary>
        public CompositeScenarioItem(IEnumerable<IAsyncScenarioItem> items)
            : this(new List<IAsyncScenarioItem>(items)) {
        }

        public CompositeScenarioItem(params IAsyncScenarioItem[] items)
            : this(new List<IAsyncScenarioItem>(items)) {
        }

        /// <summary>
        /// Removes nulls from the given list in place; the i-- revisits the shifted slot, so [A,
        /// null, null, B] becomes [A, B]. A fixed-size list such as an array throws on RemoveAt
        /// once a null is found.
        /// </summary>
        public CompositeScenarioItem(IList<IAsyncScenarioItem> items) {
            for(var i = 0; i < items.Count; i++) {
                if(null == items[i]) {
                    items.RemoveAt(i); // delete all nulls
                    i--;
                }
            }
            _items = items;
            _state = AsyncScenarioItemState.Initialized;
        }

        /// <summary>
        /// Getter and Stter for ITimeManager for all sub items
        /// </summary>
        public ITimeManager TimeManager {
            get {
                return _timeManager;
            }
            set {
                _timeManager = value;
                foreach(var item in _items) {
                    if(item is ITimeDependent) {
                        (item as ITimeDependent).TimeManager = _timeManager;
                    }
                }
            }
        }

        /// <summary>
        /// Plays current instance by playing all sub items
        /// </summary>
        public virtual void Play() {
            // Runs once; a second Play does nothing because the state has left Initialized.
            if(_state == AsyncScenarioItemState.Initialized) {
                _state = AsyncScenarioItemState.Playing;
                foreach(var item in _items) {
                    item.Play();
                }
            }
        }

        /// <summary>
        /// Stop playing current instance by stopping all sub items
        /// </summary>
        public virtual void Stop() {
            // Leaves _state unchanged; completion is read from the children through IsComplete.
            foreach(var item in _items) {
                item.Stop();
            }
        }

        /// <summary>
        /// Sets the pause state in all sub items.
        /// </summary>
        /// <param name="state">state.</param>
        public virtual void SetPause(bool state) {
            foreach(var item in _items) {
                item.SetPause(state);
            }
        }

        /// <summary>
        /// Checking if current instance has been complete by checking all sub items
        /// Returns false if at least one sub item isn't complete yet
        /// </summary>
        public virtual bool IsComplete() {
            // Completion is derived from the children on each call rather than stored, so it
            // changes as soon as the last child finishes.
            foreach(var item in _items) {
                if(!item.IsComplete()) {
                    return false;
                }
            }

            return true;
        }
    }
}
