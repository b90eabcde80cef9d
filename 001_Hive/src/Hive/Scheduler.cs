/*
 * Per-frame task queue. ProcessScheduledTasks calls Invoke on each queued task and removes any
 * task that returns true or throws. The list is a List subclass that tracks an enumeration cursor,
 * so tasks can add or remove tasks while a pass is running. Tasks added during a pass wait for the
 * next pass, and removals move the cursor so no remaining task is skipped or visited twice.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Hive
{
    /// <summary>
    /// Task scheduler
    /// </summary>
    public class Scheduler
    {
        internal void ProcessScheduledTasks()
        {
            if (_scheduledTasks.Count == 0)
                return;

            SchedulerTask task = null;
            _scheduledTasks.BeginEnum();
            while(_scheduledTasks.NextItem(out task))
            {
                var isOver = false;
                try
                {
                    isOver = task.Invoke();
                }
                catch (Exception exc)
                {
                    // A task that throws is treated as finished and removed after logging, so it
                    // cannot throw again on every frame.
                    isOver = true;
                    Debug.LogException(exc);
                }

                if (isOver)
                {
                    _scheduledTasks.Remove(task);
                }
            }
            _scheduledTasks.EndEnum();
        }

        /// <summary>
        /// Add task to the queue
        /// </summary>
        /// <param name="task">Task instance</param>
        public void AddTask(SchedulerTask task)
        {
            _scheduledTasks.Add(task);
        }

        /// <summary>
        /// Remove task from the queue
        /// </summary>
        /// <param name="task">Task instance</param>
        public void RemoveTask(SchedulerTask task)
        {
            _scheduledTasks.Remove(task);
        }

        internal class MutableList<T> : List<T> 
        {
            public int CurrentIndex
            {
                get { return _currentIndex; }
            }

            public void BeginEnum()
            {
                _currentIndex = -1;
                // The end index is taken from the count at the start of the pass, which keeps
                // items appended during the pass out of it.
                _lastIndex = this.Count;
            }

            public bool NextItem(out T item)
            {
                if (++_currentIndex >= _lastIndex)
                {
                    item = default(T);
                    return false;
                }

                item = this[_currentIndex];
                return true;
            }

            public void EndEnum()
            {
                _currentIndex = -1;
                _lastIndex = -1;
            }

            /// <summary>
            /// This hides List.Remove rather than overriding it. Calls reach it only through a
            /// MutableList reference; a call through a List&lt;T&gt; reference would skip the
            /// cursor adjustment. Only the first match is removed.
            /// </summary>
            public void Remove(T item)
            {
                var index = IndexOf(item);
                if (index >= 0)
                    RemoveAt(index);
            }

            /// <summary>
            /// Example: a pass over [A,B,C] with the cursor on B (index 1). Removing A (index 0)
            /// lowers the end to 2 and the cursor to 0, so the next item is C at index 1. Removing
            /// B itself gives the same result. Removing C (index 2) only lowers the end to 2, so
            /// the pass ends after B.
            /// </summary>
            public void RemoveAt(int index)
            {
                base.RemoveAt(index);

                if (index < _lastIndex)
                {
                    _lastIndex--;
                    if (index <= _currentIndex)
                        _currentIndex--;
                }
            }
            
            /// <summary>
            /// Setting the end index to -1 makes a pass that is in progress stop at its next
            /// NextItem call.
            /// </summary>
            public void Clear()
            {
                _currentIndex = -1;
                _lastIndex = -1;
                base.Clear();
            }

            private int _currentIndex = -1;
            private int _lastIndex = -1;
        }

        private MutableList<SchedulerTask> _scheduledTasks = new MutableList<SchedulerTask>();
    }
}
