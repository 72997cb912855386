/*
 * Event data that carries the task a TaskQueue event is about.
 */
using System;

namespace SolleTo.Infrastructure
{
    public class TaskQueueEventArguments : EventArgs
    {
        public ITask task;

        public TaskQueueEventArguments(ITask task)
        {
            this.task = task;
        }
    }
}
