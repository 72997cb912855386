using System.Threading;

namespace SolleTo.Infrastructure
{
    /// <summary>
    /// A worker slot reserved from ThreadManager, and the thread running in it.
    /// </summary>
    public class ThreadHolder
    {
        public Thread thread;
        public string name;
    }
}
