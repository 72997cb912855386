/*
 * Lobby game state that loads the lobby island, authorises the user, and then either sends them to
 * StartQueue or back into a PvP match already in progress. OnDataLoaded sets the nickname limits,
 * starts authorisation against the private server and prepares the optional services. Once the
 * server is entered, the auth manager reports whether the user is already in PvP. Re-entry must
 * wait until OnLogicLoaded has run, so an early answer is held in a flag until the LogicLoaded
 * phase event arrives. Start builds the LobbyStateController from the auth manager before the base
 * start.
 */
using SolleTo.Infrastructure;
using EvriNex;
using EvriNex.Gui;
using EvriNex.World;
using CraftyNetworkEngine;
using CraftyNetworkEngine.Broad;
using Game.Banking;
using Game.Gui;

namespace Game.GameStates
{
    public class LobbyGameState : VoxelRoomGameState
    {
        public LobbyGameState()
        {
        }
        
        /// <summary>
        /// Base cleanup runs first. The lobby controller exists only after Start, hence the null
        /// check.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            if (lobbyStateController_ != null)
            {
                lobbyStateController_.Dispose();
            }
        }

        public override void OnDataLoaded()
        {
            GameEngineDataStorage.nickLengthMin = global::Content.ContentMap.ProjectSettings.NickLengthMin;
            GameEngineDataStorage.nickLengthMax = global::Content.ContentMap.ProjectSettings.NickLengthMax;
            
            var queueObserver = new QueueObserver();
            queueObserver.AddQueue(queueManager.DefaultQueue);
            var preloader = new Preloader(queueObserver, false);
            preloader.ratio = 0.2f;
            
            queueManager.AddTask(() =>loadingStatistics.Report(Statistics.LoadingProgressEventId.AUTH_STARTED), null);
            
            authManager_ = new AuthorisationManager();
            // Subscribing before EnterPrivateServer means the entered event is not missed if it
            // fires during that call.
            authManager_.UserEnteredPrivateServer += HandleUserEnteredPrivateServer;
            authManager_.EnterPrivateServer();

            queueManager.AddTask(() => loadingStatistics.Report(Statistics.LoadingProgressEventId.AUTH_COMPLETED), null);

            BankController bankController;
            // The bank, ads and texture cache services are optional: each is used only if TryGet
            // finds it registered.
            if (SingletonManager.TryGet(out bankController))
            {
                bankController.LoadBank();
            }
            
            SupersonicManager adsManager;
            if (SingletonManager.TryGet(out adsManager))
            {
                adsManager.ManualInit();
            }
            
            TextureCacheHolder textureCacheHolder;
            if (SingletonManager.TryGet(out textureCacheHolder))
            {
                textureCacheHolder.Clean();
            }
            
            
            SingletonManager.TryGet(out httpSessionOnline_);

            queueObserver.RemoveQueue(queueManager.DefaultQueue);
            queueObserver.Start();
            
            SingletonManager.Get<ScreenResolutionManager>().SetGraphicsQuality(ScreenResolutionManager.Quality.High, true, false);
        }

        public override void OnLogicLoaded()
        {
            // Marks that logic has loaded. HandleUserAlreadyInPvp reads this flag to choose
            // between re-entering now and waiting.
            initialisationCompleted_ = true;
        }

        protected override void LoadLevel()
        {
            playerSpawnManager.mode = SpawnMode.LobbyState;

            IslandsEntries islandEntry = GameWorldContentMap.Islands[1];
            clientTools.Load(islandEntry);

            SkyboxManager skyboxManager;
            if (SingletonManager.TryGet(out skyboxManager))
            {
                // The skybox is loaded only when a SkyboxManager is registered, at the position
                // parsed from the island entry with SafeParse.
                UnityEngine.Vector3 skyboxPosition = islandEntry.skybox_position.SafeParse();
                skyboxManager.LoadSkybox(islandEntry.skybox_model_id, false, skyboxPosition);
            }
        }

        protected override void Start()
        {
            // authManager_ is assigned only in OnDataLoaded, so the controller receives it only if
            // that method ran before Start.
            lobbyStateController_ = new LobbyStateController(authManager_);
            base.Start();
        }
        
        private void LoadGameState(int state)
        {
            GameStatesManager.LoadGameStateAsync(state);
        }

        private void GoToCurrentPvp()
        {
            // Re-entry is queued as a task, not called directly, so it runs in the queue manager's
            // task order.
            queueManager.AddTask(() => LobbyStateController.HandleReconnectReenter());
        }

        /// <summary>
        /// Reacts only to LogicLoaded and unsubscribes at that point, so the deferred re-entry
        /// happens at most once per subscription.
        /// </summary>
        private void HandlePhaseCompleted(SingletonManagerCore.SingletonPhase obj)
        {
            if (obj == SingletonManagerCore.SingletonPhase.LogicLoaded)
            {
                SingletonManager.PhaseCompleted -= HandlePhaseCompleted;
                if (alreadyInPvpIsland_)
                {
                    GoToCurrentPvp();
                }
            }
        }

        private void HandleUserAlreadyInPvp(bool alreadyInPvp)
        {
            if (alreadyInPvp)
            {
                // Graphics are loaded at once in both the immediate and the deferred re-entry
                // paths.
                LoadAllGraphics();
                
                // Блокировка выполнения инита лобби стейта до доинициализации всей игры. 
                if (initialisationCompleted_)
                {
                    GoToCurrentPvp();
                }

                else
                {
                    // Holds the re-entry back: HandlePhaseCompleted checks this flag when the
                    // LogicLoaded phase completes.
                    alreadyInPvpIsland_ = true;
                    SingletonManager.PhaseCompleted += HandlePhaseCompleted;
                }
            }

            else
            {
                StartQueue();
            }
        }

        private void HandleUserEnteredPrivateServer()
        {
            // The already-in-PvP handler is attached only after the private server is entered, and
            // TryReenterPVP follows it.
            authManager_.UserAlreadyInPVP += HandleUserAlreadyInPvp;
            authManager_.TryReenterPVP();
        }

        /// <summary>
        /// Set only when an already-in-PvP answer arrives before logic loading has finished.
        /// </summary>
        private bool alreadyInPvpIsland_;
        private AuthorisationManager authManager_;
        private bool initialisationCompleted_;
        private LobbyStateController lobbyStateController_;
        private HttpSessionOnline httpSessionOnline_;
    }
}
