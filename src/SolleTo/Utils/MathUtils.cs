namespace SolleTo.Utils
{
    public static class MathUtils
    {
        /// <summary>
        /// Whether exactly one bit is set.
        /// </summary>
        public static bool IsPowerOfTwo(this long value)
        {
            return value > 0 && (value & (value - 1)) == 0;
        }
    }
}
