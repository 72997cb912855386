namespace SolleTo.Infrastructure
{
    /// <summary>
    /// What QueueObserver records of a task in debug mode: where it was queued from, and the ticks
    /// from the previous completion to its own.
    /// </summary>
    public class TaskDebugInfo
    {
        public ITask task;
        public string name;
        public string stack;
        public long duration;
    }
}
