namespace System.Collections.Generic
{
    /// <summary>
    /// Reusable objects shared by threads: Get hands out a released one or a new one.
    /// </summary>
    public class ThreadObjectPool<T> where T : new()
    {
        private readonly Stack<T> free_ = new Stack<T>();

        public T Get()
        {
            lock (free_)
            {
                if (free_.Count > 0)
                {
                    return free_.Pop();
                }
            }
            return new T();
        }

        public void Release(T item)
        {
            lock (free_)
            {
                free_.Push(item);
            }
        }
    }
}
