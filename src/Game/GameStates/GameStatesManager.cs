/*
 * Builds the game's startup services once and then, through a GameStateSwitcher, rebuilds the
 * singleton set each time the game moves to another state. The private constructor runs from the
 * eagerly created static instance. It initialises logging, localisation, version data and
 * persistence, then maps each state flag to its state class. When the switcher raises Cleared,
 * AddSingletons registers the services for the state it reads from the switcher. When the switcher
 * raises Loaded, LoadContent starts the content load, whose completion is forwarded back to the
 * switcher, and LoadGameStateAsync is the static entry for requesting a state change.
 */
using SolleTo.Content;
using SolleTo.GameStates;
using SolleTo.Infrastructure;
using SolleTo.Unity.AnimationControlEvents;
using SolleTo.Utils;
using EvriNex;
using EvriNex.Chests;
using EvriNex.Infrastructure;
using EvriNex.Managers;
using EvriNex.Player;
using EvriNex.Sounds;
using EvriNex.Splashes;
using CraftyMultiplayerEngine;
using CraftyNetworkEngine;
using CraftyNetworkEngine.Combat;
using CraftyVoxelEngine;
using Game.Banking;
using Game.Chests;
using Game.Content;
using Game.Gui;
using Game.Server;
using Game.Statistics;
using Game.Stocks;
using Game.Tutorial;
using Game.Utils;
using System;
using UnityEngine;

namespace Game.GameStates
{
	public class GameStatesManager
	{
		/// <summary>
		/// Created when the class is first used, so the constructor's startup work runs once, no
		/// later than the first LoadGameStateAsync call.
		/// </summary>
		private static GameStatesManager instance = new GameStatesManager();

		private GameStateSwitcher gameStateSwitcher_;

		/// <summary>
		/// Read anew from the switcher on each access rather than cached.
		/// </summary>
		private int nextGameState_ => gameStateSwitcher_.NextGameState;

		private GameStatesManager()
		{
			Log.Init();
			Localisations.Init();
			// Both version strings come from text assets in a Resources folder; Resources.Load
			// returns null for a missing asset, so reading .text then throws and construction
			// stops here.
			DataStorage.version = Resources.Load<TextAsset>("version").text;
			DataStorage.releaseVersion = Resources.Load<TextAsset>("releaseVersion").text;
			DataStorage.bundleIdentifier = Application.identifier;
			Log.Info("Unity Version: {0}, bundleIdentifier: {1}", Application.unityVersion, Application.identifier);
			RuntimePersistanceManager.Init();
			// The flags 1 and 2 are GameStateType.Enter and Lobby.
			gameStateSwitcher_ = new GameStateSwitcher(1, 2);
			// The handlers are attached before any state is registered or loaded, so Cleared and
			// Loaded events from the switcher reach AddSingletons and LoadContent.
			gameStateSwitcher_.Cleared += AddSingletons;
			gameStateSwitcher_.Loaded += LoadContent;
			// Pairs each GameStateType power-of-two flag, from 1 Enter to 256 CapturePointPVP,
			// with its state class.
			gameStateSwitcher_.SetGamestate(1, typeof(EnterGameState));
			gameStateSwitcher_.SetGamestate(2, typeof(LobbyGameState));
			gameStateSwitcher_.SetGamestate(4, typeof(LevelGameState));
			gameStateSwitcher_.SetGamestate(8, typeof(SoloPvpGameState));
			gameStateSwitcher_.SetGamestate(16, typeof(TeamPvpGameState));
			gameStateSwitcher_.SetGamestate(32, typeof(DebugActorGameState));
			gameStateSwitcher_.SetGamestate(64, typeof(SandboxGameState));
			gameStateSwitcher_.SetGamestate(128, typeof(HideNSeekGameState));
			gameStateSwitcher_.SetGamestate(256, typeof(CapturePointGameState));
		}

		private void AddSplashScreenLogic()
		{
			SingletonManager.AddAlias<IndianaSplashScreenLogic, SplashScreenLogic>(isLifecycleBound: true);
		}

		/// <summary>
		/// Services shared by all states are added first, then blocks chosen by testing the next
		/// state against masks: 478 is every flag except Enter (1) and DebugActor (32), and 472 is
		/// SoloPVP, TeamPVP, Sandbox, HideNSeek and CapturePointPVP.
		/// </summary>
		private void AddSingletons()
		{
			GameEngineBindings.AddContentSingletons();
			AddContentSingletons();
			AddSplashScreenLogic();
			GameEngineBindings.AddEngineSingletons(ServerConfig.CONTENT_URL);
			GameEngineBindings.AddCraftSingletons();
			SingletonManager.Add<IndianaGameBindings>(isLifecycleBound: false);
			AddIndianaPermanentSingletons();
			PistatConductor pistatConductor;
			// The statistics server is assigned only when this call returns true and hands back
			// the conductor.
			if (SingletonManager.TryAddPermanentSingleton(out pistatConductor))
			{
				pistatConductor.server = ServerConfig.STATISTICS_URL;
			}
			// For states inside mask 478, test content builds add the debug singletons ahead of
			// VoxelEngine.CreateEngineManager.
			if (EnumUtils.Contains(478, nextGameState_))
			{
				if (CompileConstants.CONTENT_IS_TEST)
				{
					SingletonManager.Add<PlayerDebugAngel>(isLifecycleBound: false);
					SingletonManager.TryAddPermanentSingleton<VoxelDebugDemon>();
				}
				VoxelEngine.CreateEngineManager();
			}
			if (EnumUtils.Contains(478, nextGameState_))
			{
				GameEngineBindings.AddPlayerSingletons();
				AddIndianaSingletons();
				GameEngineBindings.AddInteractionSingletons();
				SingletonManager.TryAddPermanentSingleton<PlayerWindowsHolder>();
				SingletonManager.TryAddPermanentSingleton<InventoryWindowsHolder>();
				SingletonManager.TryAddPermanentSingleton<WindowsHolderIndiana>();
				SingletonManager.TryAddPermanentSingleton<PlayerWindowsHolderIndiana>();
				SingletonManager.TryAddPermanentSingleton<FPSIndicatorEngine>();
				SingletonManager.TryAddPermanentSingleton<SkyboxManager>();
			}
			// The base multiplayer singletons are added whatever the next state is, Enter and
			// DebugActor included.
			MultiPlayerEngineBindings.AddBaseSingletons(ServerConfig.STATISTICS_URL);
			if (EnumUtils.Contains(478, nextGameState_))
			{
				MultiPlayerEngineBindings.AddEngineSingletons(ServerConfig.AUTH_URL, ServerConfig.STATISTICS_URL);
				SingletonManager.Add<PurchasesDataManager>(isLifecycleBound: false);
				SingletonManager.Add<AdsManager>(isLifecycleBound: false);
				SingletonManager.Add<LobbyController>(isLifecycleBound: false);
				SingletonManager.Add<ChestOpener>(isLifecycleBound: false);
				SingletonManager.AddAlias<IndianaChestsManager, ChestsManager>(isLifecycleBound: false);
				SingletonManager.Add<ChestOpenerProject>(isLifecycleBound: false);
				SingletonManager.Add<DailyChestsController>(isLifecycleBound: false);
				SingletonManager.Add<LobbyGotchaController>(isLifecycleBound: false);
				SingletonManager.Add<LobbyNameWidgetController>(isLifecycleBound: false);
				SingletonManager.Add<SaleController>(isLifecycleBound: false);
				SingletonManager.Add<StarterpackController>(isLifecycleBound: false);
				SingletonManager.Add<LobbyFreeWidgetController>(isLifecycleBound: false);
				SingletonManager.TryAddPermanentSingleton<GameCenterIOSManager>();
			}
			// Only one of these three branches runs, tested in this order, and Enter and
			// DebugActor match none. Example: HideNSeek (128) lies in 472, so it gets the combat
			// set with the HideNSeekPVPManager alias.
			if (EnumUtils.Contains(472, nextGameState_))
			{
				SingletonManager.Add<PlayerModelsHolder>(isLifecycleBound: false);
				SingletonManager.Add<ActorsHolder>(isLifecycleBound: false);
				SingletonManager.Add<AutoAimController>(isLifecycleBound: false);
				SingletonManager.Add<ArtikulResourcePreloadController>(isLifecycleBound: false);
				MultiPlayerEngineBindings.AddMultiPlayerSingletons(http: false);
				SingletonManager.Add<BattleStatsTableManager>(isLifecycleBound: false);
				// SoloPVP gets IndianaPvpManager itself and HideNSeek an alias to it, while
				// TeamPVP, Sandbox and CapturePointPVP fall through to the TeamPVPManager alias.
				if (EnumUtils.Contains(8, nextGameState_))
				{
					SingletonManager.Add<IndianaPvpManager>(isLifecycleBound: false);
				}
				else if (EnumUtils.Contains(128, nextGameState_))
				{
					SingletonManager.AddAlias<HideNSeekPVPManager, IndianaPvpManager>(isLifecycleBound: false);
				}
				else
				{
					SingletonManager.AddAlias<TeamPVPManager, IndianaPvpManager>(isLifecycleBound: false);
				}
				SingletonManager.Add<InteractionManager>(isLifecycleBound: false);
				SingletonManager.Add<CombatInteraction>(isLifecycleBound: false);
				// Sandbox (64) gets local combat only, without CombatInteractionOnline.
				if (!EnumUtils.Contains(64, nextGameState_))
				{
					SingletonManager.Add<CombatInteractionOnline>(isLifecycleBound: false);
				}
			}
			else if (EnumUtils.Contains(2, nextGameState_))
			{
				SingletonManager.Add<RateMeManager>(isLifecycleBound: false);
				// The lobby passes http: true where the match states pass false.
				MultiPlayerEngineBindings.AddMultiPlayerSingletons(http: true);
				SingletonManager.Add<ArtikulResourcePreloadController>(isLifecycleBound: false);
			}
			else if (EnumUtils.Contains(4, nextGameState_))
			{
				MultiPlayerEngineBindings.AddSoloOnlineSingletons();
				SingletonManager.Add<LevelProgressController>(isLifecycleBound: false);
				SingletonManager.Add<InteractionManager>(isLifecycleBound: false);
				SingletonManager.Add<PlayerModelsHolder>(isLifecycleBound: false);
				SingletonManager.Add<ActorsHolder>(isLifecycleBound: false);
				SingletonManager.Add<CombatInteraction>(isLifecycleBound: false);
				SingletonManager.Add<AutoAimController>(isLifecycleBound: false);
				SingletonManager.Add<MeleeAttackController>(isLifecycleBound: false);
				SingletonManager.Add<ArtikulResourcePreloadController>(isLifecycleBound: false);
			}
			GameEngineBindings gameEngineBindings = SingletonManager.Get<GameEngineBindings>();
			// A confirmed critical error sends the game back to Enter (1) through
			// HandleCriticalErrorConfirm.
			gameEngineBindings.CriticalErrorConfirmed += HandleCriticalErrorConfirm;
		}

		private void AddContentSingletons()
		{
			SingletonManager.TryAddPermanentSingleton<ContentManagerLinkerProject>();
			SingletonManager.TryAddPermanentSingleton<ServerUrlRouter>();
		}

		private void HandleCriticalErrorConfirm()
		{
			LoadGameStateAsync(1);
		}

		private void AddIndianaSingletons()
		{
			SingletonManager.Add<IndianaClientTools>(isLifecycleBound: false);
			SingletonManager.Add<ShapeManagerIndiana>(isLifecycleBound: false);
			SingletonManager.Add<TutorialWindowsHolderIndiana>(isLifecycleBound: false);
		}

		private void AddIndianaPermanentSingletons()
		{
			SingletonManager.TryAddPermanentSingleton<PerfomanceTestsUtility>();
			SingletonManager.TryAddPermanentSingleton<LensFlareController>();
			SingletonManager.TryAddPermanentSingleton<ContentDeserializer>();
			SingletonManager.TryAddPermanentSingleton<SlotManagerIndiana>();
			SingletonManager.TryAddPermanentSingleton<LevelsManager>();
			SingletonManager.TryAddPermanentSingleton<PromptsManager>();
			SingletonManager.AddAlias<PlayerDataManager, BaseDataManager>(isLifecycleBound: true);
			SingletonManager.TryAddPermanentSingleton<PlayerDataSaver>();
			SingletonManager.TryAddPermanentSingleton<StatisticsDataSaver>();
			SingletonManager.AddAlias<StatisticsDataManager, IStatisticsDataManager>(isLifecycleBound: true);
			SingletonManager.TryAddPermanentSingleton<LoadingProgressStatistics>();
			SingletonManager.TryAddPermanentSingleton<TutorialStatistics>();
			SingletonManager.TryAddPermanentSingleton<CrashHandler>();
			SingletonManager.TryAddPermanentSingleton<StatisticsManager>();
			SingletonManager.TryAddPermanentSingleton<GameErrorsStatistics>();
			SingletonManager.TryAddPermanentSingleton<TextureCacheHolder>();
			SingletonManager.TryAddPermanentSingleton<MaterialsCacheHolder>();
			SingletonManager.TryAddPermanentSingleton<PurchaseDataSaver>();
			SingletonManager.TryAddPermanentSingleton<IAPController>();
			SingletonManager.TryAddPermanentSingleton<BankController>();
			SingletonManager.TryAddPermanentSingleton<SupersonicManager>();
			SingletonManager.TryAddPermanentSingleton<AppsFlyerManager>();
			SingletonManager.TryAddPermanentSingleton<FacebookManager>();
			SingletonManager.TryAddPermanentSingleton<FlurryManager>();
			SingletonManager.TryAddPermanentSingleton<AntiCheatController>();
			SingletonManager.TryAddPermanentSingleton<SoundManager>();
			SingletonManager.TryAddPermanentSingleton<SoundManagerBridge>();
			SingletonManager.TryAddPermanentSingleton<PlayerNicknameManager>();
			SingletonManager.TryAddPermanentSingleton<PlayerMoodLogic>();
			SingletonManager.TryAddPermanentSingleton<NotificationsDataSaver>();
			SingletonManager.AddAlias<NotificationsManager, INotificationsManager>(isLifecycleBound: true);
			SingletonManager.TryAddPermanentSingleton<RemoteNotificationsManager>();
			SingletonManager.TryAddPermanentSingleton<PlayerSkinsManagerOnline>();
			SingletonManager.TryAddPermanentSingleton<VersionReport>();
			SingletonManager.TryAddPermanentSingleton<TutorialController>();
			SingletonManager.TryAddPermanentSingleton<AnimationControlEventsController>();
		}

		private void LoadContent()
		{
			// If no ContentManager is registered, or no user settings are returned, no load starts
			// and OnDataLoaded never reports to the switcher from here.
			if (SingletonManager.TryGet<ContentManager>(out ContentManager contentManager))
			{
				// Removing before adding keeps a single OnDataLoaded subscription even though
				// LoadContent runs on every Loaded event.
				contentManager.Loaded -= OnDataLoaded;
				contentManager.Loaded += OnDataLoaded;
				PersistanceUserSettings persistanceUserSettings = PersistanceManager.Get<PersistanceUserSettings>();
				if (persistanceUserSettings != null)
				{
					// An empty stored language is replaced by Localisations.lang on the settings
					// object before loading.
					if (string.IsNullOrEmpty(persistanceUserSettings.lang))
					{
						persistanceUserSettings.lang = Localisations.lang;
					}
					contentManager.Load(persistanceUserSettings.lang);
				}
			}
		}

		private void OnDataLoaded(object sender, BoolEventArguments e)
		{
			// Passes the content-load result straight to the switcher, keeping the original
			// sender.
			gameStateSwitcher_.PerformDataLoaded(sender, e);
		}

		/// <summary>
		/// The second argument is a label from GameStateType.ToString, e.g. 4 gives "4:Level" and
		/// an unlisted 3 gives "3:undefined".
		/// </summary>
		internal static void LoadGameStateAsync(int nextGameState)
		{
			instance.gameStateSwitcher_.LoadGameStateAsync(nextGameState, GameStateType.ToString(nextGameState));
		}
	}
}
