using System;

namespace SolleTo.Infrastructure
{
    /// <summary>
    /// A step that may finish later than Start returns: it calls Complete (from any thread) when
    /// done, or CompleteWithError, which reports the error and then completes it too, so the queue
    /// goes on.
    /// </summary>
    public abstract class AsynchronousTask : ITask
    {
        /// <summary>
        /// Share of a QueueObserver's progress bar, relative to the other tasks observed.
        /// </summary>
        public float Weight = 1f;

        public event EventHandler<EventArgs> Completed;

        public bool IsCompleted { get; private set; }

        public string Error { get; private set; }

        public abstract void Start();

        protected void Complete()
        {
            if (IsCompleted)
            {
                return;
            }
            IsCompleted = true;
            if (Completed != null)
            {
                Completed(this, EventArgs.Empty);
            }
        }

        protected void CompleteWithError(string error, int errorCode)
        {
            Error = error;
            MessageBroadcaster.ReportError(errorCode, error);
            Complete();
        }
    }
}
