/*
 * Keeps one ObjectPool per string key for as long as the manager lives. GetPool creates the pool
 * on the first request and returns that same pool on every later request.
 */
using System.Collections.Generic;

namespace SolleTo.Infrastructure
{
    /// <summary>
    /// The state's object pools, by key.
    /// </summary>
    public class PoolsManager : Singleton
    {
        private readonly Dictionary<string, object> pools_ = new Dictionary<string, object>();

        public ObjectPool<T> GetPool<T>(string key, int maxAmount) where T : class, new()
        {
            object pool;
            if (!pools_.TryGetValue(key, out pool))
            {
                // maxAmount is used only when the pool is created, so a later call with a
                // different size still gets the existing pool.
                pool = new ObjectPool<T>(maxAmount);
                pools_.Add(key, pool);
            }
            // Asking for a key that was first used with a different T throws InvalidCastException.
            return (ObjectPool<T>)pool;
        }

        public override void Dispose()
        {
            pools_.Clear();
        }
    }
}
