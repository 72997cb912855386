using System;
using System.Threading;

namespace SolleTo.Infrastructure
{
    /// <summary>
    /// Hands out a limited number of worker threads: TryReserve takes a slot, Start runs work in
    /// it, Release gives it back.
    /// </summary>
    public class ThreadManager : Singleton
    {
        public int maxThreads = 4;

        private int reserved_;

        /// <summary>
        /// With force, a slot is given even when all are taken.
        /// </summary>
        public bool TryReserve(out ThreadHolder holder, bool force)
        {
            lock (this)
            {
                if (reserved_ >= maxThreads && !force)
                {
                    holder = null;
                    return false;
                }
                reserved_++;
            }
            holder = new ThreadHolder();
            return true;
        }

        public void Start(ThreadHolder holder, Action work, bool foreground, string name)
        {
            holder.name = name;
            holder.thread = new Thread(() =>
            {
                try
                {
                    work();
                }
                catch (Exception e)
                {
                    Log.Exception(e);
                }
            });
            holder.thread.Name = name;
            holder.thread.IsBackground = !foreground;
            holder.thread.Start();
        }

        public void Release(ThreadHolder holder)
        {
            lock (this)
            {
                reserved_--;
            }
        }
    }
}
