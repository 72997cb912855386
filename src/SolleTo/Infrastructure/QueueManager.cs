/*
 * Owns the state's task queues and drives them from the Unity Update event. Init subscribes
 * Process, which processes every queue in the order the queues were added, once per frame; Dispose
 * removes that subscription. Tasks go to DefaultQueue unless a queue is given, and a plain Action
 * is wrapped in an ActionTask.
 */
using System;
using System.Collections.Generic;

namespace SolleTo.Infrastructure
{
    /// <summary>
    /// The state's task queues, run on the Unity thread: each Update starts the tasks that are due.
    /// An Action added as a task runs and completes at once when its turn comes.
    /// </summary>
    public class QueueManager : Singleton
    {
        private readonly List<TaskQueue> queues_ = new List<TaskQueue>();
        private UnityEvent unityEvent_;

        public TaskQueue DefaultQueue { get; private set; }

        public QueueManager()
        {
            // The default queue exists from construction, so tasks can be added before Init, but
            // none of them runs until Init has subscribed to Update.
            DefaultQueue = AddUnityThreadQueue();
        }

        public TaskQueue AddUnityThreadQueue()
        {
            TaskQueue queue = new TaskQueue();
            queues_.Add(queue);
            return queue;
        }

        public void AddTask(Action action, TaskQueue queue = null)
        {
            AddTask(new ActionTask(action), queue);
        }

        public void AddTask(ITask task, TaskQueue queue = null)
        {
            (queue ?? DefaultQueue).Add(task);
        }

        public override void Init()
        {
            SingletonManager.Get(out unityEvent_);
            unityEvent_.Subscribe(UnityEventType.Update, Process);
        }

        public override void Dispose()
        {
            // The check is there because Init may not have run, and then unityEvent_ was never
            // set.
            if (unityEvent_ != null)
            {
                unityEvent_.Unsubscribe(UnityEventType.Update, Process);
            }
        }

        private void Process()
        {
            for (int i = 0; i < queues_.Count; i++)
            {
                queues_[i].Process();
            }
        }

        private class ActionTask : AsynchronousTask
        {
            private readonly Action action_;

            public ActionTask(Action action)
            {
                action_ = action;
            }

            public override void Start()
            {
                // If the action throws, Complete is never reached.
                action_();
                Complete();
            }
        }
    }
}
