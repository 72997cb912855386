using System;

namespace Content
{
    public static class ContentStandart
    {
        /// <summary>
        /// Seconds since 1970-01-01 UTC, the unit content times are given in.
        /// </summary>
        public static long GetUnixTimeStamp()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
