/*
 * Delayed task that invokes any delegate with an argument array through DynamicInvoke, plus
 * Scheduler extension methods that enqueue it. The delay counts down by frame time, as in the
 * action tasks. Argument count or type mismatches show up only as exceptions at invoke time, which
 * the scheduler logs before dropping the task.
 */
using System;

using UnityEngine;

namespace Hive
{
    /// <summary>
    /// Implements task invokation via dynamic delegate
    /// </summary>
    public class SchedulerDynamicTask : SchedulerTask
    {
        public SchedulerDynamicTask(Delegate @delegate, float delayTime, object[] args)
        {
            _delegate = @delegate;
            _args = args;
            _delayTime = delayTime;
        }

        protected internal override bool Invoke()
        {
            _delayTime -= Time.deltaTime;
            if (_delayTime > 0f)
                return false;

            // DynamicInvoke wraps exceptions thrown by the target in TargetInvocationException, so
            // the logged exception is the wrapper.
            if (_delegate != null)
                _delegate.DynamicInvoke(_args);

            return true;
        }

        private readonly Delegate _delegate;
        private float _delayTime;
        private readonly object[] _args;
    }

    public static class SchedulerDynamicTaskExtension
    {
        /// <summary>
        /// Calling this with no extra arguments passes an empty array, which suits only
        /// parameterless delegates.
        /// </summary>
        public static SchedulerTask AddTask(this Scheduler scheduler, Delegate @delegate, params object[] args)
        {
            var task = new SchedulerDynamicTask(@delegate, 0f, args);
            scheduler.AddTask(task);
            return task;
        }

        public static SchedulerTask AddDelayedTask(this Scheduler scheduler, Delegate @delegate, float delayTime, params object[] args)
        {
            var task = new SchedulerDynamicTask(@delegate, delayTime, args);
            scheduler.AddTask(task);
            return task;
        }
    }
}
