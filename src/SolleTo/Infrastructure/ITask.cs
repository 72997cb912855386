using System;

namespace SolleTo.Infrastructure
{
    /// <summary>
    /// A step of a TaskQueue: the queue starts it and goes on when it raises Completed.
    /// </summary>
    public interface ITask
    {
        event EventHandler<EventArgs> Completed;

        void Start();
    }
}
