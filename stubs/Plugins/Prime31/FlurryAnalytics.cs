// Stands in for Prime31's Flurry plug-in (Prime31.FlurryAnalytics): the session, user id and
// events logged are kept in memory.
using System.Collections.Generic;

namespace Prime31
{
    public static class FlurryAnalytics
    {
        public static readonly List<KeyValuePair<string, Dictionary<string, string>>> LoggedEvents =
            new List<KeyValuePair<string, Dictionary<string, string>>>();

        public static string UserId { get; private set; }

        public static string SessionApiKey { get; private set; }

        public static void setUserID(string userId)
        {
            UserId = userId;
        }

        public static void startSession(string apiKey, bool enableCrashReporting)
        {
            // This stub ignores enableCrashReporting, which the Flurry plug-in uses to turn crash
            // reporting on.
            SessionApiKey = apiKey;
        }

        public static void logEvent(string eventName, Dictionary<string, string> parameters)
        {
            LoggedEvents.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, parameters));
        }
    }
}
