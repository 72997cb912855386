/*
 * Gathers asynchronous tasks from the queues it subscribes to and, on Start, splits the 0–1
 * progress range among them in proportion to each task's Weight, registering each share as a
 * fragment of one combined progress. Fragment progress and completion events are relayed as this
 * observer's own. Tasks must arrive before Start, which reads the list only once. In debug mode it
 * also records each added task's type name, stack trace and elapsed ticks at completion.
 */
using System;
using System.Collections.Generic;

namespace SolleTo.Infrastructure {
    public class QueueObserver : IProgressable {
        public static bool debug = false;
        /// <summary>
        /// Holds the most recently constructed observer.
        /// </summary>
        public static QueueObserver instance;
        public event EventHandler<EventArgs> Completed;
        public event EventHandler<ProgressEventArguments> Progressed;
        public float Progress {
            get {
                return progress_.Progress;
            }
        }

        public List<TaskDebugInfo> allTasks;

        CommonProgress progress_;
        /// <summary>
        /// Tick timestamp reset by the constructor, RemoveQueue, Start and each debug completion;
        /// durations are measured from the latest reset.
        /// </summary>
        long started_;
        List<AsynchronousTask> tasks_;

        public QueueObserver () {
            started_ = DateTime.Now.Ticks;
            instance = this;
            progress_ = new CommonProgress ();
            tasks_ = new List<AsynchronousTask> ();
        }

        public void AddQueue (TaskQueue queue) {
            queue.TaskAdded += new EventHandler<TaskQueueEventArguments> (HandleQueueTaskAdded);
        }

        public void RemoveQueue (TaskQueue queue) {
			started_ = DateTime.Now.Ticks;
            queue.TaskAdded -= HandleQueueTaskAdded;
        }

        public void Start () {
			started_ = DateTime.Now.Ticks;
            float allWeight = 0.0f;
            foreach (AsynchronousTask task in tasks_) {
                allWeight += task.Weight;
            }

            float progress = 0.0f;
            float end = 0.0f;
            foreach (AsynchronousTask task in tasks_) {
                // Normalized share, e.g. weights 1 and 3 give fragments 0–0.25 and 0.25–1.0.
                float weight = task.Weight / allWeight;
                end += weight;

                // Tasks that report their own progress use the IProgressable overload; others
                // register the task itself.
                IProgressable progressable = (task) as IProgressable;
                if (progressable != null) {
                    progress_.AddFragment (progress, end, progressable);
                } else {
                    progress_.AddFragment (progress, end, task);
                }

                progress += weight;
            }

            progress_.Progressed += HandleProgressed;
            progress_.Completed += HandleProgressCompleted;
        }

        void HandleProgressCompleted (object sender, EventArgs e) {
            if (Completed != null) {
                Completed (this, new EventArgs ());
            }
        }

        void HandleProgressed (object sender, ProgressEventArguments e) {
            if (Progressed != null) {
                // Sends the combined Progress instead of the fragment's value, passing the text
                // through unchanged.
                Progressed (this, new ProgressEventArguments (Progress, e.Text, e.AddText));
            }
        }

        void HandleQueueTaskAdded (object sender, TaskQueueEventArguments args) {
            AsynchronousTask task = args.task as AsynchronousTask;
            if (task != null) tasks_.Add (task);

            if (debug) {
                if (allTasks == null)  allTasks = new List<TaskDebugInfo> ();

                var info = new TaskDebugInfo ();
                info.stack = Environment.StackTrace;
                info.task = args.task;
                info.name = args.task.GetType ().Name;

                allTasks.Add (info);

                // The closure captures this info, so completion writes the duration to the
                // matching entry.
                args.task.Completed += (object s, EventArgs a) => {
                    HandleTaskCompleted (info);
                };
            }

        }

        private void HandleTaskCompleted (TaskDebugInfo info) {
			// Ticks are 100 ns units, counted since the last reset, not since this task was added.
			info.duration = DateTime.Now.Ticks - started_;
			started_ = DateTime.Now.Ticks;
        }
    }
}
