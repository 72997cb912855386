using System.Collections.Generic;

namespace SolleTo.Infrastructure
{
    /// <summary>
    /// Reusable items, at most a set amount in use: Get hands out a released item, a new one while
    /// under the amount, or else the longest used one.
    /// </summary>
    public class ObjectPool<T> where T : class, new()
    {
        private readonly List<T> used_ = new List<T>();
        private readonly Stack<T> free_ = new Stack<T>();
        private int maxAmount_;

        public ObjectPool(int maxAmount)
        {
            maxAmount_ = maxAmount;
        }

        public void SetMaxAmount(int maxAmount)
        {
            maxAmount_ = maxAmount;
        }

        public T Get()
        {
            if (free_.Count > 0)
            {
                return free_.Pop();
            }
            if (used_.Count < maxAmount_)
            {
                return new T();
            }
            T oldest = used_[0];
            used_.RemoveAt(0);
            return oldest;
        }

        public void MarkUsed(T item)
        {
            used_.Remove(item);
            used_.Add(item);
        }

        public void MarkFree(T item)
        {
            used_.Remove(item);
        }

        public void Release(T item)
        {
            if (!free_.Contains(item))
            {
                free_.Push(item);
            }
        }
    }
}
