using System;
using System.Collections.Generic;

namespace SolleTo.Infrastructure
{
    /// <summary>
    /// Tasks run one after another in the order added: a task starts when the one before it has
    /// completed. Process, called on the thread that owns the queue, starts the tasks that are due.
    /// </summary>
    public class TaskQueue
    {
        public event EventHandler<TaskQueueEventArguments> TaskAdded;

        private readonly Queue<ITask> tasks_ = new Queue<ITask>();
        private ITask current_;
        private volatile bool currentCompleted_;

        public bool IsEmpty
        {
            get { return current_ == null && tasks_.Count == 0; }
        }

        /// <summary>
        /// The tasks not finished yet: the running one and those waiting.
        /// </summary>
        public int TaskCount
        {
            get { return (current_ == null ? 0 : 1) + tasks_.Count; }
        }

        public void Add(ITask task)
        {
            lock (tasks_)
            {
                tasks_.Enqueue(task);
            }
            if (TaskAdded != null)
            {
                TaskAdded(this, new TaskQueueEventArguments(task));
            }
        }

        /// <summary>
        /// Starts the next tasks while the current one has completed; a task that completes within
        /// Start is followed at once by the next. A task whose Start throws is logged and passed.
        /// </summary>
        public void Process()
        {
            while (true)
            {
                if (current_ != null)
                {
                    if (!currentCompleted_)
                    {
                        return;
                    }
                    current_.Completed -= HandleCurrentCompleted;
                    current_ = null;
                }
                lock (tasks_)
                {
                    if (tasks_.Count == 0)
                    {
                        return;
                    }
                    current_ = tasks_.Dequeue();
                }
                currentCompleted_ = false;
                current_.Completed += HandleCurrentCompleted;
                try
                {
                    current_.Start();
                }
                catch (Exception e)
                {
                    Log.Error("[TaskQueue::Process] {0} failed", current_.GetType().Name);
                    Log.Exception(e);
                    currentCompleted_ = true;
                }
            }
        }

        private void HandleCurrentCompleted(object sender, EventArgs e)
        {
            currentCompleted_ = true;
        }
    }
}
