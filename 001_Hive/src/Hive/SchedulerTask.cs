namespace Hive
{
    /// <summary>
    /// Task which can be managed by scheduler
    /// </summary>
    public abstract class SchedulerTask
    {
        /// <summary>
        /// Called by scheduler when next frame is executed
        /// </summary>
        /// <returns>
        /// true - requests the scheduler to remove the task from queue
        /// false - task remains in the queue
        /// </returns>
        protected internal abstract bool Invoke();

    }
}
