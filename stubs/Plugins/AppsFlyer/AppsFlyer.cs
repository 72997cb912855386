// Stands in for the AppsFlyer SDK for Unity (global namespace): the events tracked are kept in
// memory.
using System.Collections.Generic;

public static class AppsFlyer
{
    public static readonly List<KeyValuePair<string, Dictionary<string, string>>> TrackedEvents =
        new List<KeyValuePair<string, Dictionary<string, string>>>();

    public static string AppId { get; private set; }

    public static string DevKey { get; private set; }

    public static void setAppID(string appId)
    {
        AppId = appId;
    }

    public static void init(string devKey)
    {
        DevKey = devKey;
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        TrackedEvents.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, eventValues));
    }
}
