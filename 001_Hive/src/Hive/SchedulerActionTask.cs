/*
 * Scheduler tasks that run an Action, optionally with one stored argument, once after a delay
 * measured in Unity frame time. Scheduler extension methods create these tasks, enqueue them and
 * return them. The returned task can be given to RemoveTask to cancel it before it fires.
 */
using System;

using UnityEngine;

namespace Hive
{
    /// <summary>
    /// Implements task invokation via Action delegate
    /// </summary>
    public class SchedulerActionTask : SchedulerTask
    {
        public SchedulerActionTask(Action @delegate, float delayTime)
        {
            _delegate = @delegate;
            _delayTime = delayTime;
        }

        /// <summary>
        /// Each pass subtracts the frame's deltaTime, and the action runs once the remainder is 0
        /// or less. Example: a delay of 0.05 with 0.02 s frames leaves 0.03, then 0.01, then -0.01,
        /// so the action fires on the third pass. A delay of 0 fires on the first pass. A null
        /// delegate just completes the task.
        /// </summary>
        protected internal override bool Invoke()
        {
            // Time.deltaTime is scaled by Time.timeScale, so a time scale of 0 holds delayed tasks
            // indefinitely.
            _delayTime -= Time.deltaTime;
            if (_delayTime > 0f)
                return false;

            if (_delegate != null)
                _delegate();

            return true;
        }

        private readonly Action _delegate;
        private float _delayTime;

    }

    /// <summary>
    /// Implements task invokation via Action delegate
    /// </summary>
    public class SchedulerActionTask<T> : SchedulerTask
    {
        public SchedulerActionTask(Action<T> @delegate, float delayTime, T args)
        {
            _delegate = @delegate;
            // The argument is captured when the task is created, not when it runs.
            _args = args;
            _delayTime = delayTime;
        }

        protected internal override bool Invoke()
        {
            _delayTime -= Time.deltaTime;
            if (_delayTime > 0f)
                return false;

            if (_delegate != null)
                _delegate(_args);

            return true;
        }

        private readonly Action<T> _delegate;
        private readonly T _args;
        private float _delayTime;

    }


    public static class SchedulerActionTaskExtension
    {
        /// <summary>
        /// This queues the action with no delay, so it runs on the next scheduler pass.
        /// </summary>
        public static SchedulerTask AddActionTask(this Scheduler scheduler, Action @delegate)
        {
            var task = new SchedulerActionTask(@delegate, 0f);
            scheduler.AddTask(task);
            return task;
        }

        public static SchedulerTask AddActionDelayedTask(this Scheduler scheduler, Action @delegate, float delayTime)
        {
            var task = new SchedulerActionTask(@delegate, delayTime);
            scheduler.AddTask(task);
            return task;
        }

        public static SchedulerTask AddActionTask<T>(this Scheduler scheduler, Action<T> @delegate, T args)
        {
            var task = new SchedulerActionTask<T>(@delegate, 0f, args);
            scheduler.AddTask(task);
            return task;
        }

        public static SchedulerTask AddActionDelayedTask<T>(this Scheduler scheduler, Action<T> @delegate, float delayTime, T args)
        {
            var task = new SchedulerActionTask<T>(@delegate, delayTime, args);
            scheduler.AddTask(task);
            return task;
        }
    }

}
