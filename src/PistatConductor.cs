/*
 * Assembles analytics events for level play, purchases, hints and first-time PvP/PvE milestones.
 * Each public sender builds a StringDictionary of string values keyed by the constants below, then
 * passes it to Send together with an event name and an id string. Init resolves TimeManager, and
 * OnDataLoaded calls Start with the device id stored in ObscuredPrefs. Start, Send and SendPayment
 * return immediately unless CompileConstants.CONTENT_IS_RELEASE is set.
 */
using System.Collections.Specialized;
using CodeStage.AntiCheat.ObscuredTypes;
using SolleTo.Infrastructure;
using UnityEngine;

public class PistatConductor : Singleton
{
    private TimeManager timeManager_;
    
    internal string server;
    
    /// <summary>
    /// Event names, passed as the first argument to Send.
    /// </summary>
    private const string EVENT_DEATH = "DEATH";
    private const string EVENT_LEVEL_COMPLETE = "LEVEL_COMPLETE";
    private const string EVENT_LEVEL_START = "LEVEL_START";
    private const string EVENT_LEVEL_LOADING = "LEVEL_LOADING";
    private const string EVENT_PROMPT_OPENED = "PROMPT_OPENED";
    private const string EVENT_LIFE_BUY = "LIFE_BUY";
    private const string EVENT_PROMPT_BUY = "PROMPT_BUY";
    private const string EVENT_LOBBY_FIRSTLOAD = "LOBBY_FIRSTLOAD";
    private const string EVENT_PVP_FIRSTCLICK = "PVP_FIRSTCLICK";
    private const string EVENT_TEAM_PVP_FIRSTCLICK = "TEAM_PVP_FIRSTCLICK";
    private const string EVENT_PVE_FIRSTCLICK = "PVE_FIRSTCLICK";
    private const string EVENT_PVP_FIRSTLOAD = "PVP_FIRSTLOAD";
    private const string EVENT_PVP_FIRSTSTART = "PVP_FIRSTSTART";
    private const string EVENT_PVP_FIRSTQUIT = "PVP_FIRSTQUIT";
    private const string EVENT_PVP_FIRSTRECONNECT = "PVP_FIRSTRECONNECT";
    private const string EVENT_PVP_SOFT_RECONNECT = "PVP_SOFT_RECONNECT";
    
    /// <summary>
    /// Parameter keys. StringDictionary treats keys case-insensitively and stores them lowercased,
    /// so "levelId" is held as "levelid".
    /// </summary>
    private const string DEATH_TYPE = "deathType";
    private const string FIRST_TRY = "initial";
    private const string PROMPT_ID = "promptId";
    private const string PROGRESS = "progress";
    private const string FOUND_SECRET = "foundSecret";
    private const string LEVEL_ID = "levelId";
    private const string LEVEL_NAME = "levelName";
    private const string STARS = "stars";
    private const string LEVEL_TIME = "levelTime";
    private const string CRYSTALS_PRICE = "crystalsPrice";
    private const string LIVES_COUNT = "livesCount";
    private const string PROMPTS_COUNT = "promptsCount";
    private const string COUNT = "count";
    private const string LEVEL_REPLAY = "levelReplay";
    
    /// <summary>
    /// Keys for elapsed-time values carried by the first-milestone events.
    /// </summary>
    private const string TUTORIAL_FINISHED_TIME = "tutorialFinishedTime";
    private const string LOBBY_LOADED_TIME = "lobbyLoadedTime";
    private const string PVP_CLICKED_TIME = "pvpClickedTime";
    private const string PVP_LOADED_TIME = "pvpLoadedTime";
    
    /// <summary>
    /// Keys for cross-mode flags, e.g. whether PvE had been visited before the first PvP click.
    /// </summary>
    private const string PVE_VISITED = "pveVisited";
    private const string PVP_VISITED = "pvpVisited";
    private const string PVP_CLICKED = "pvpClicked";
    private const string TEAM_PVP_CLICKED = "teamPvpClicked"; 
    
    public override void Init()
    {
        SingletonManager.Get(out timeManager_);
    }

    /// <summary>
    /// Starts the session using the device id read from ObscuredPrefs.
    /// </summary>
    public override void OnDataLoaded()
    {
        Start(ObscuredPrefs.DeviceId);
    }

    public void ProcessCommand(string command, StringDictionary param)
    {
    }

    /// <summary>
    /// Returns false on every call.
    /// </summary>
    public bool RequestToken()
    {
        return false;
    }

    /// <summary>
    /// The level id is sent twice: as a map entry and as the event id.
    /// </summary>
    public void SendDeath(int levelId, string levelName, int deathType)
    {
        StringDictionary map = new StringDictionary();
        map[LEVEL_ID] = levelId.ToString();
        map[LEVEL_NAME] = levelName;
        map[DEATH_TYPE] = deathType.ToString();
        Send(EVENT_DEATH, levelId.ToString(), map);         
    }
    
    /// <summary>
    /// Booleans become "True" or "False" through ToString, and times and stars become plain integer
    /// strings.
    /// </summary>
    public void SendLevelComplete(int levelId, string levelName, bool firstTryEver, int stars, int time, bool foundSecret)
    {
        StringDictionary map = new StringDictionary();
        map[LEVEL_ID] = levelId.ToString();
        map[LEVEL_NAME] = levelName;
        map[FIRST_TRY] = firstTryEver.ToString();
        map[STARS] = stars.ToString();
        map[LEVEL_TIME] = time.ToString();
        map[FOUND_SECRET] = foundSecret.ToString();
        Send(EVENT_LEVEL_COMPLETE, levelId.ToString(), map);     
    }

    /// <summary>
    /// isReplay goes under LEVEL_REPLAY, separate from the first-try flag.
    /// </summary>
    public void SendLevelStart(int levelId, string levelName, bool firstTryEver, bool isReplay)
    {
        StringDictionary map = new StringDictionary();
        map[LEVEL_ID] = levelId.ToString();
        map[LEVEL_NAME] = levelName;
        map[FIRST_TRY] = firstTryEver.ToString();
        map[LEVEL_REPLAY] = isReplay.ToString();
        Send(EVENT_LEVEL_START, levelId.ToString(), map);
    }
    
    public void SendLevelLoading(int levelId, string levelName, bool firstTryEver)
    {        
        StringDictionary map = new StringDictionary();
        map[LEVEL_ID] = levelId.ToString();
        map[LEVEL_NAME] = levelName;
        map[FIRST_TRY] = firstTryEver.ToString();
        Send(EVENT_LEVEL_LOADING, levelId.ToString(), map);
    }

    /// <summary>
    /// Life and hint purchases share this layout and differ only in the count key, LIVES_COUNT
    /// versus PROMPTS_COUNT.
    /// </summary>
    public void SendBuyLife(int crystalsPrice, int livesCount, int levelId, string levelName)
    {
        StringDictionary map = new StringDictionary();
        map[LEVEL_ID] = levelId.ToString();
        map[LEVEL_NAME] = levelName;
        map[CRYSTALS_PRICE] = crystalsPrice.ToString();
        map[LIVES_COUNT] = livesCount.ToString();
        Send(EVENT_LIFE_BUY, levelId.ToString(), map);
    }

    public void SendBuyPrompt(int crystalsPrice, int promptsCount, int levelId, string levelName)
    {
        StringDictionary map = new StringDictionary();
        map[LEVEL_ID] = levelId.ToString();
        map[LEVEL_NAME] = levelName;
        map[CRYSTALS_PRICE] = crystalsPrice.ToString();
        map[PROMPTS_COUNT] = promptsCount.ToString();
        Send(EVENT_PROMPT_BUY, levelId.ToString(), map);
    }
    
    private void Send(string eventName, string id, StringDictionary data)
    {
        if (!CompileConstants.CONTENT_IS_RELEASE)
        {
            return;
        }
    }
    
    public void SendPayment(
        string sku,
        double price,
        uint amount,
        string currency)
    {
        if (!CompileConstants.CONTENT_IS_RELEASE)
        {
            return;
        }
        
        try
        {
        }
        catch (System.Exception e)
        {
            Log.Exception(e);
        }   
    }
    
    /// <summary>
    /// The float progress is formatted with the current culture, so 0.5 can become "0,5" on some
    /// locales.
    /// </summary>
    internal void SendPrompt(int levelId, string levelName, int promptId, float progress)
    {
        StringDictionary map = new StringDictionary();
        map[LEVEL_ID] = levelId.ToString();
        map[LEVEL_NAME] = levelName;
        map[PROMPT_ID] = promptId.ToString();
        map[PROGRESS] = progress.ToString();
        Send(EVENT_PROMPT_OPENED, levelId.ToString(), map);
    }

    /// <summary>
    /// The elapsed time serves as both the parameter and the event id.
    /// </summary>
    internal void SendLobbyFirstLoad(int timeSinceTutorialFinished)
    {
        StringDictionary map = new StringDictionary();
        map[TUTORIAL_FINISHED_TIME] = timeSinceTutorialFinished.ToString();
        Send(EVENT_LOBBY_FIRSTLOAD, timeSinceTutorialFinished.ToString(), map);
    }

    /// <summary>
    /// Uses the fixed id "reconnect" rather than a numeric value.
    /// </summary>
    internal void SendSoftReconnect(int countInSession)
    {
        StringDictionary map = new StringDictionary();
        map[COUNT] = countInSession.ToString();
        Send(EVENT_PVP_SOFT_RECONNECT, "reconnect", map);
    }

    internal void SendPveFirstClick(int timeSinceLobbyFirstLoaded, bool pvpVisited)
    {
        StringDictionary map = new StringDictionary();
        map[LOBBY_LOADED_TIME] = timeSinceLobbyFirstLoaded.ToString();
        map[PVP_VISITED] = pvpVisited.ToString();
        Send(EVENT_PVE_FIRSTCLICK, timeSinceLobbyFirstLoaded.ToString(), map);
    }

    /// <summary>
    /// Carries whether PvE was visited and whether team PvP was already clicked before this first
    /// PvP click.
    /// </summary>
    internal void SendPvpFirstClick(int timeSinceLobbyFirstLoaded, bool pveVisited, bool teamPvpClicked)
    {
        StringDictionary map = new StringDictionary();
        map[LOBBY_LOADED_TIME] = timeSinceLobbyFirstLoaded.ToString();
        map[PVE_VISITED] = pveVisited.ToString();
        map[TEAM_PVP_CLICKED] = teamPvpClicked.ToString();
        Send(EVENT_PVP_FIRSTCLICK, timeSinceLobbyFirstLoaded.ToString(), map);
    }

    /// <summary>
    /// The team-PvP counterpart of SendPvpFirstClick; it reports whether plain PvP was clicked
    /// first.
    /// </summary>
    internal void SendTeamPvpFirstClick(int timeSinceLobbyFirstLoaded, bool pveVisited, bool pvpClicked)
    {
        StringDictionary map = new StringDictionary();
        map[LOBBY_LOADED_TIME] = timeSinceLobbyFirstLoaded.ToString();
        map[PVE_VISITED] = pveVisited.ToString();
        map[PVP_CLICKED] = pvpClicked.ToString();
        Send(EVENT_TEAM_PVP_FIRSTCLICK, timeSinceLobbyFirstLoaded.ToString(), map);
    }

    /// <summary>
    /// The first-load, first-reconnect, first-quit and first-start PvP events each carry a single
    /// elapsed time, which is also used as the id.
    /// </summary>
    internal void SendPvpFirstLoaded(int timeSincePvpClicked)
    {
        StringDictionary map = new StringDictionary();
        map[PVP_CLICKED_TIME] = timeSincePvpClicked.ToString();
        Send(EVENT_PVP_FIRSTLOAD, timeSincePvpClicked.ToString(), map);
    }

    internal void SendPvpFirstReconnect(int timeSincePvpLoaded)
    {
        StringDictionary map = new StringDictionary();
        map[PVP_LOADED_TIME] = timeSincePvpLoaded.ToString();
        Send(EVENT_PVP_FIRSTRECONNECT, timeSincePvpLoaded.ToString(), map);
    }

    internal void SendPvpFirstQuit(int timeSincePvpLoaded)
    {
        StringDictionary map = new StringDictionary();
        map[PVP_LOADED_TIME] = timeSincePvpLoaded.ToString();
        Send(EVENT_PVP_FIRSTQUIT, timeSincePvpLoaded.ToString(), map);
    }

    internal void SendPvpFirstStarted(int timeSincePvpLoaded)
    {
        StringDictionary map = new StringDictionary();
        map[PVP_LOADED_TIME] = timeSincePvpLoaded.ToString();
        Send(EVENT_PVP_FIRSTSTART, timeSincePvpLoaded.ToString(), map);
    }

    /// <summary>
    /// Returns immediately in builds where CONTENT_IS_RELEASE is false.
    /// </summary>
    public void Start(string userId)
    {
        if (!CompileConstants.CONTENT_IS_RELEASE)
        {
            return;
        }
        
        try
        {
        }
        catch (System.Exception e)
        {
            Log.Exception(e);
        }
    }

    void SendSessionStart(string userId)
    {
        StringDictionary map = new StringDictionary();
        map["uid"] = userId;
        map["device"] = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        map["time"] = timeManager_.CurrentTimestamp.ToString();
    }
    
    void SendDeviceData()
    {
        StringDictionary map = new StringDictionary();		
		
		map["platform"] = CompileConstants.PLATFORM;
		map["bundleType"] = CompileConstants.BUNDLE_TYPE;
		
		map["deviceType"] 							= SystemInfo.deviceType.ToString();
		map["deviceUniqueIdentifier"] 				= SystemInfo.deviceUniqueIdentifier.ToString();
		map["graphicsDeviceID"] 					= SystemInfo.graphicsDeviceID.ToString();
		map["graphicsDeviceName"] 					= SystemInfo.graphicsDeviceName.ToString();
		map["graphicsDeviceType"] 					= SystemInfo.graphicsDeviceType.ToString();
		map["graphicsDeviceVendor"] 				= SystemInfo.graphicsDeviceVendor.ToString();
		map["graphicsDeviceVendorID"] 				= SystemInfo.graphicsDeviceVendorID.ToString();
		map["graphicsDeviceVersion"] 				= SystemInfo.graphicsDeviceVersion.ToString();
		map["graphicsMemorySize"] 					= SystemInfo.graphicsMemorySize.ToString();
		map["graphicsMultiThreaded"] 				= SystemInfo.graphicsMultiThreaded.ToString();
		map["graphicsShaderLevel"] 					= SystemInfo.graphicsShaderLevel.ToString();
		map["maxTextureSize"] 					 	= SystemInfo.maxTextureSize.ToString();
		map["npotSupport"] 					 		= SystemInfo.npotSupport.ToString();
		map["operatingSystem"] 						= SystemInfo.operatingSystem.ToString();
		map["processorCount"] 					 	= SystemInfo.processorCount.ToString();
		map["processorFrequency"] 					= SystemInfo.processorFrequency.ToString();
		map["processorType"] 					 	= SystemInfo.processorType.ToString();
		map["supportsAccelerometer"] 				= SystemInfo.supportsAccelerometer.ToString();
		map["supportsComputeShaders"] 				= SystemInfo.supportsComputeShaders.ToString();
		map["supportsImageEffects"] 				= SystemInfo.supportsImageEffects.ToString();
		map["supportsLocationService"] 				= SystemInfo.supportsLocationService.ToString();
		map["supportsRenderTextures"] 				= SystemInfo.supportsRenderTextures.ToString();
		map["supportsSparseTextures"] 				= SystemInfo.supportsSparseTextures.ToString();
		map["supportsStencil"] 					 	= SystemInfo.supportsStencil.ToString();
		map["systemMemorySize"] 					= SystemInfo.systemMemorySize.ToString();
    }
}
