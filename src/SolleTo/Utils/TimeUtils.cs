using System;

namespace SolleTo.Utils
{
    public static class TimeUtils
    {
        private static string days_ = "d";
        private static string hours_ = "h";
        private static string minutes_ = "m";
        private static string seconds_ = "s";

        /// <summary>
        /// The localised unit letters of ToNormalView, e.g. "d", "h", "m", "s".
        /// </summary>
        public static void SetLetters(string days, string hours, string minutes, string seconds)
        {
            days_ = days;
            hours_ = hours;
            minutes_ = minutes;
            seconds_ = seconds;
        }

        public static int DateTimeToUnixTimestamp(DateTime dateTime)
        {
            return (int)(dateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        /// <summary>
        /// Seconds from now to end, never below 0.
        /// </summary>
        public static int GetSecondsLeft(int now, int end)
        {
            return Math.Max(0, end - now);
        }

        public static string GetTimeLeft(int now, int end)
        {
            return ToTimerCounter(GetSecondsLeft(now, end));
        }

        /// <summary>
        /// A counter such as 05:07 or, from an hour on, 1:05:07.
        /// </summary>
        public static string ToTimerCounter(this int seconds)
        {
            TimeSpan span = TimeSpan.FromSeconds(Math.Max(0, seconds));
            if (span.TotalHours >= 1)
            {
                return string.Format("{0}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
            }
            return string.Format("{0:00}:{1:00}", span.Minutes, span.Seconds);
        }

        /// <summary>
        /// The two largest units with their letters, e.g. 2h 05m, 4m 09s, 12s.
        /// </summary>
        public static string ToNormalView(int seconds)
        {
            TimeSpan span = TimeSpan.FromSeconds(Math.Max(0, seconds));
            if (span.TotalDays >= 1)
            {
                return string.Format("{0}{1} {2:00}{3}", (int)span.TotalDays, days_, span.Hours, hours_);
            }
            if (span.TotalHours >= 1)
            {
                return string.Format("{0}{1} {2:00}{3}", span.Hours, hours_, span.Minutes, minutes_);
            }
            if (span.TotalMinutes >= 1)
            {
                return string.Format("{0}{1} {2:00}{3}", span.Minutes, minutes_, span.Seconds, seconds_);
            }
            return string.Format("{0}{1}", span.Seconds, seconds_);
        }

        /// <summary>
        /// Whole hours, minutes and seconds, e.g. 26:03:09.
        /// </summary>
        public static string ToStringTimeSpanWithoutMilliSecods(this TimeSpan span)
        {
            if (span < TimeSpan.Zero)
            {
                span = TimeSpan.Zero;
            }
            return string.Format("{0:00}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
        }
    }
}
