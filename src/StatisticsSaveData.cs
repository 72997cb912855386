/// <summary>
/// Serializable record persisted by StatisticsDataSaver. In the code here, only the launch count
/// and the two combat-restart flags are read or written.
/// </summary>
[System.Serializable]
public class StatisticsSaveData
{
    /// <summary>
    /// Incremented once per launch; values of 1 or less mark the first session.
    /// </summary>
    public int gameStartedCount;
    public int tutorialFinishedTime;
    public bool isLobbyEverLoaded;
    public int lobbyLoadedTime;
    public bool pvpButtonClicked;
    public int pvpClickedTime;
    public bool teamPvpButtonClicked;
    public int teamPvpClickedTime;
    public bool pveButtonClicked;
    public int pveClickedTime;
    
    public bool isPvpEverLoaded;
    public int pvpLoadedTime;
    public bool isPvpEverStarted;
    public int pvpStartedTime;
    /// <summary>
    /// Set once each by StatisticsDataManager and saved, so the matching event is never sent again.
    /// </summary>
    public bool IsCombatStartedAgainSameDay;
    public bool IsCombatStartedAgainNextDay;
}
