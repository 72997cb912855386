namespace SolleTo.Utils
{
    public static class EnumUtils
    {
        /// <summary>
        /// True when the two bit sets share a bit, e.g. a state flag and a mask of states.
        /// </summary>
        public static bool Contains(long flags, long mask)
        {
            return (flags & mask) != 0;
        }
    }
}
