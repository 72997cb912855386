using System;
using System.Collections.Generic;

namespace SolleTo.Infrastructure
{
    /// <summary>
    /// Carries items from worker threads to one consumer: Add from any thread; with processInUnity
    /// the items are handed to Received on Update, in the order added, otherwise at once.
    /// </summary>
    public class ThreadDataTransfer<T> : IDisposable
    {
        public event Action<T> Received;

        private readonly bool processInUnity_;
        private readonly Queue<T> items_ = new Queue<T>();

        public ThreadDataTransfer(bool processInUnity)
        {
            processInUnity_ = processInUnity;
        }

        public void Add(T item)
        {
            if (!processInUnity_)
            {
                Hand(item);
                return;
            }
            lock (items_)
            {
                items_.Enqueue(item);
            }
        }

        protected void Update()
        {
            while (true)
            {
                T item;
                lock (items_)
                {
                    if (items_.Count == 0)
                    {
                        return;
                    }
                    item = items_.Dequeue();
                }
                Hand(item);
            }
        }

        public virtual void Dispose()
        {
            Received = null;
            lock (items_)
            {
                items_.Clear();
            }
        }

        private void Hand(T item)
        {
            if (Received != null)
            {
                Received(item);
            }
        }
    }
}
