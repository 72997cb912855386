using UnityEngine;

/// <summary>
/// Values of the running session that the game's parts share: versions read at start, the admin
/// flag from the server, loading flags and counters, the lobby position to come back to.
/// </summary>
public static class DataStorage
{
    public static string version;
    public static string releaseVersion;
    public static string bundleIdentifier;

    public static bool isAdmin;
    public static bool initialLoad;
    public static bool manualLoadOnly;
    public static bool splashScreenVisible;
    public static bool forbidDropToLoot;

    /// <summary>
    /// Launches counted so far, this one included; StatisticsDataSaver sets it at start.
    /// </summary>
    public static int gameStartedCount;
    public static int assassinsKillsCount;
    public static int rewardChestsCount;
    public static int hidersCount;

    /// <summary>
    /// Seconds between two syncs sent to the match server, and between two debug view refreshes.
    /// </summary>
    public static float updateRateNetwork = 0.1f;
    public static float updateRateView = 1f;

    public static bool IsFirstLoad
    {
        get { return gameStartedCount <= 1; }
    }

    public static Vector3 lobbyPrevPosition;
    public static Vector3 lobbyPrevnRotation;
}
