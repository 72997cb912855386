/*
 * Shares reusable lists and dictionaries for pooled AMF containers through thread-safe bags. Get
 * takes any free item or creates a new one. Release puts an item back as it is, so clearing it
 * before release is up to the caller.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Interlace.Amf.Extended
{
    /// <summary>
    /// Containers that OptAmfArray and OptAmfObject take and give back, shared across threads.
    /// </summary>
    public static class AmfOptimizationPools
    {
        public static readonly Pool<List<AmfDataStruct>> ObjectList = new Pool<List<AmfDataStruct>>();
        public static readonly Pool<Dictionary<string, AmfDataStruct>> ObjectDictionary = new Pool<Dictionary<string, AmfDataStruct>>();

        public class Pool<T> where T : new()
        {
            private readonly ConcurrentBag<T> _free = new ConcurrentBag<T>();

            public T Get()
            {
                T item;
                return _free.TryTake(out item) ? item : new T();
            }

            public void Release(T item)
            {
                _free.Add(item);
            }
        }
    }
}
