// Stands in for the Facebook SDK for Unity (Facebook.Unity): Init succeeds at once, nobody is
// ever logged in, and the app events and purchases logged are kept in memory.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static readonly List<(string name, float? value, Dictionary<string, object> parameters)> LoggedEvents =
            new List<(string name, float? value, Dictionary<string, object> parameters)>();

        public static bool IsInitialized { get; private set; }

        public static bool AppActivated { get; private set; }

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            AppActivated = true;
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            LoggedEvents.Add((logEvent, valueToSum, parameters == null ? null : new Dictionary<string, object>(parameters)));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            var values = parameters == null ? new Dictionary<string, object>() : new Dictionary<string, object>(parameters);
            // This stub keeps a null currency as null, while the Facebook SDK uses USD when
            // currency is null or empty.
            values["currency"] = currency;
            LoggedEvents.Add(("fb_mobile_purchase", logPurchase, values));
        }
    }
}
