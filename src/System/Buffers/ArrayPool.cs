using System.Collections.Generic;

namespace System.Buffers
{
    /// <summary>
    /// Arrays of an exact length to reuse: Claim hands out a released one of that length or a new
    /// one.
    /// </summary>
    public static class ArrayPool<T>
    {
        private static readonly Dictionary<int, Stack<T[]>> free_ = new Dictionary<int, Stack<T[]>>();

        public static T[] ClaimWithExactLength(int length)
        {
            lock (free_)
            {
                Stack<T[]> stack;
                if (free_.TryGetValue(length, out stack) && stack.Count > 0)
                {
                    return stack.Pop();
                }
            }
            return new T[length];
        }

        public static void Release(T[] array)
        {
            lock (free_)
            {
                Stack<T[]> stack;
                if (!free_.TryGetValue(array.Length, out stack))
                {
                    stack = new Stack<T[]>();
                    free_.Add(array.Length, stack);
                }
                stack.Push(array);
            }
        }
    }
}
