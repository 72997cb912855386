/*
 * Builds the lobby when constructed: it pulls shared managers from the singleton registry, adds
 * the lobby HUD and its gotcha HUD, wires HUD buttons to handlers, fills HUD containers with
 * widgets and then loads the lobby scene with the player's actor. Button handlers either toggle
 * windows, switch the HUD state with preset shop fields, or start a match through GoToMultiplayer,
 * which turns a numeric mode id into a game state load. Starting PvP is gated by a name and skin
 * check that opens the nickname window and re-enters the same flow through a callback. Dispose
 * removes both HUD modules, drops the window holder subscription and disposes the actor, rotator
 * and camera controller.
 */
using System;
using SolleTo.GameStates;
using Content;
using System.Linq;
using SolleTo.Content;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex;
using EvriNex.Chests;
using EvriNex.Gui;
using EvriNex.Managers;
using EvriNex.Models;
using EvriNex.Player;
using CraftyNetworkEngine;
using CraftyVoxelEngine;
using Extensions;
using Game.Chests;
using Game.Gui;
using Game.Stocks;
using UnityEngine;

namespace Game.GameStates
{
    public class LobbyStateController : IDisposable
    {
        /// <summary>
        /// Static so listeners can subscribe before any instance exists; the empty lambda lets
        /// GoToLobby invoke it without a null check.
        /// </summary>
        public static event Action<ActorHolder> OnActorHolderCreated = t => { };

        private ActorHolder actorHolder_;
        private ActorRotator actorRotator_;
        private AuthorisationManager authManager_;
        private ChestsManager chestsManager_;
        private LobbyHud hud_;
        private HudStateSwitcher hudStateSwitcher_;
        private MyPlayerManager myPlayerManager_;
        private PlayerNicknameManager playerNicknameManager_;
        private PlayerSpawnManager playerSpawnManager_;
        private StatisticsDataManager statisticsDataManager_;
        private WindowsHolderIndiana windowsHolder_;
        private DailyChestsController dailyChestController_;
        private WinstreakController winstreakController_;
        private LobbyGotchaController _lobbyGotchaController;
        private SlotManager _slotManager;
        private CraftyMultiplayerEngine.NetworkShopManager _shopManager;
        private LobbyCameraController _cameraController;
        private SaleController _saleController;
        private LobbyFreeWidgetController _lobbyFreeWidgetController;
        private LobbyController _lobbyController;
        private StarterpackController _starterpackController;
        private LobbyGotchaHud _lobbyGotchaHud;

        internal LobbyStateController(AuthorisationManager authManager)
        {
            // TryGet instead of Get, so this field may stay null; OpenChestWindow checks for that
            // before use.
            SingletonManager.TryGet(out chestsManager_);
            SingletonManager.Get(out windowsHolder_);
            SingletonManager.Get(out playerNicknameManager_);
            SingletonManager.Get(out statisticsDataManager_);
            SingletonManager.Get(out myPlayerManager_);
            SingletonManager.Get(out hudStateSwitcher_);
            SingletonManager.Get(out dailyChestController_);
            SingletonManager.Get(out winstreakController_);
            SingletonManager.Get(out _lobbyGotchaController);
            SingletonManager.Get(out _slotManager);
            SingletonManager.Get(out _shopManager);
            SingletonManager.Get(out _saleController);
            SingletonManager.Get(out _lobbyFreeWidgetController);
            SingletonManager.Get(out _lobbyController);
            SingletonManager.Get(out _starterpackController);

            // Does nothing when no InventoryHudProject module is registered.
            ValidateSelectedKit();

            authManager_ = authManager;
            MultiPlayerDataStorage.Clean();
            playerSpawnManager_ = new PlayerSpawnManager();
            
            hud_ = GuiModuleHolder.Add<LobbyHud>();
            hud_.ToArsenalButtonClicked += OpenShop;
            hud_.ToShopButtonClicked += OpenShopHud;
                   
            hud_.ToRandomPvpButtonClicked += TryOpenSelectRandomPvpModeWindow;
            hud_.SweethomeButtonClicked += OpenSweetHomeWindow;
            hud_.ClanButtonClicked += OpenClanWindow;
            hud_.CheatsButtonClicked += OpenCheatsPanel;
            hud_.AddGrenadeButtonClicked += AddGrenade;
            hud_.AddAidKitButtonClicked += AddAidKit;
            hud_.ChestButtonClicked += OpenChestWindow;
            hud_.ChangeNicknameButtonClicked += OpenNicknameWindowDelayed;
            
            _cameraController = new LobbyCameraController();
            // The HUD button and the window holder request share one delayed handler; Dispose
            // removes only this window holder subscription.
            windowsHolder_.ChangeNicknameRequested += OpenNicknameWindowDelayed;
            
            // Widgets are placed into containers owned by hud_, so the HUD must be added before
            // these calls.
            dailyChestController_.InitWidgetDailyChest(hud_.DailyChestContainer);
            winstreakController_.InitHierarchy(hud_.WinstreakContainer);
            _lobbyGotchaHud = GuiModuleHolder.Add<LobbyGotchaHud>();
            _lobbyGotchaController.InitGotchaWidget(hud_.GotchaContainer, _cameraController);
           
            // Sale and starterpack widgets both go under the first child of SpecialOfferContainer
            // and both popups share PopupContainer; each controller gets its Init calls before
            // Inited.
            _saleController.InitSaleWidget(hud_.SpecialOfferContainer.transform.GetChild(0));
            _saleController.InitPopupWidget(hud_.PopupContainer);
            _saleController.Inited();
            _lobbyFreeWidgetController.InitUI(hud_);

            _starterpackController.InitPopupWidget(hud_.PopupContainer);
            _starterpackController.InitStarterpackWidget(hud_.SpecialOfferContainer.transform.GetChild(0));
            _starterpackController.Inited();
            
            // Called last because it needs _cameraController and the widgets above to be ready.
            GoToLobby();
        }

        private void OpenSweetHomeWindow()
        {
            WindowsManagerShortcut.ToggleWindow<SweetHomeWindow>();
        }
        
        private void OpenClanWindow()
        {
            WindowsManagerShortcut.ToggleWindow<ClanWindow>();
        }

        private void OpenCheatsPanel()
        {
        }

        /// <summary>
        /// Static, so a reconnect can re-enter a match without a lobby instance: the island id kept
        /// in multiplayer storage selects the common island whose mode_id is loaded.
        /// </summary>
        public static void HandleReconnectReenter()
        {
            var commonIsland = ContentMap.CommonIslands[MultiPlayerDataStorage.islandId];
            GoToMultiplayer(commonIsland.mode_id);
        }

        public void Dispose()
        {
            GuiModuleHolder.Remove(_lobbyGotchaHud);
            GuiModuleHolder.Remove(hud_);
            windowsHolder_.ChangeNicknameRequested -= OpenNicknameWindowDelayed;
            actorHolder_.DisposeActor();
            actorRotator_.Dispose();
            _cameraController.Dispose();
        }

        private static void ClearLevels()
        {
            SingletonManager.Get<LevelsManager>().Clear();
        }

        /// <summary>
        /// Ids 2 to 6 each load one state, for example 3 loads TeamPVP; any other id loads nothing,
        /// yet the news window is still closed below.
        /// </summary>
        public static void GoToMultiplayer(int mode)
        {
            switch (mode)
            {
                case 2:
                    GameStatesManager.LoadGameStateAsync(GameStateType.SoloPVP);
                    break;
                case 3:
                    GameStatesManager.LoadGameStateAsync(GameStateType.TeamPVP);
                    break;
                case 4:
                    GameStatesManager.LoadGameStateAsync(GameStateType.Sandbox);
                    break;
                case 5:
                    GameStatesManager.LoadGameStateAsync(GameStateType.HideNSeek);
                    break;
                case 6:
                    GameStatesManager.LoadGameStateAsync(GameStateType.CapturePointPVP);
                    break;
            }

            var newsManager = SingletonManager.Get<LoadingNewsManager>();
            newsManager.CloseWindow();
        }

        private void GoToLobby()
        {
            // userSelectedMap is reset after the scene load so a previous explicit map choice does
            // not carry into the next match unless HandleGameModeClicked sets it again.
            _lobbyController.LoadLobbyScene();
            
            MultiPlayerDataStorage.userSelectedMap = false;
            
            PlacePlayerCenter();

            var customizerPlayerModel = myPlayerManager_.model;
            // The holder and rotator are created only on the first call; later calls add the actor
            // to the existing holder.
            if (actorHolder_ == null)
            {
                actorHolder_ = new ActorHolder();
                actorRotator_ = new ActorRotator(customizerPlayerModel);
            }
            actorHolder_.AddActor(customizerPlayerModel, LobbyResolutionHelper.GetPersScale());
            OnActorHolderCreated(actorHolder_);

            var cameraSeize = Vector3Utils.SafeParse(ContentMap.ProjectSettings.lobbyCameraTweenAmplitude, ';');
            _cameraController.Init();
            customizerPlayerModel.visibility.Reset();
            hudStateSwitcher_.Switch(GameStateHudType.Lobby);
            statisticsDataManager_.OnLobbyLoaded();
            StatisticsManager.TrySendEvent(StatisticsManager.UserStat.LobbyEnter, true);

            // Pending purchases are sent only when a PurchasesDataManager is registered.
            if (SingletonManager.TryGet(out PurchasesDataManager purchasesDataManager))
            {
                purchasesDataManager.SendAllPurchases();
            }

            // A player without a chosen name and skin first gets the tutorial reward window;
            // closing it opens the nickname window through TutorialRewardWindowClosed. With no
            // auth manager this is skipped.
            if (authManager_ != null && authManager_.IsNameAndSkinSelected() == false)
            {
                var tutorialRewardWindow = GuiModuleHolder.Get<TutorialRewardWindow>();
                tutorialRewardWindow.Closed += TutorialRewardWindowClosed;
                WindowsManagerShortcut.ToggleWindow(tutorialRewardWindow);
            }
        }
        private void TutorialRewardWindowClosed(TutorialRewardWindow tutorialRewardWindow)
        {
            // Unsubscribing first means a later close of the same window does not open the
            // nickname window again.
            tutorialRewardWindow.Closed -= TutorialRewardWindowClosed;
            OpenNicknameWindow(SelectorType.Enter, null);
        }

        /// <summary>
        /// With map 0 the stored island fields are left as they are, so the match uses whatever
        /// islandId storage already holds; levels are cleared before the state load starts.
        /// </summary>
        private void HandleGameModeClicked(int mode, int map = 0, bool comeback = false)
        {
            if (map > 0)
            {
                MultiPlayerDataStorage.islandId = map;
                MultiPlayerDataStorage.userSelectedMap = true;
                MultiPlayerDataStorage.comeBack = comeback;
            }
            ClearLevels();
            GoToMultiplayer(mode);
        }

        private void OpenChestWindow()
        {
            if (chestsManager_ != null)
                chestsManager_.ToggleChestsWindow();
        }

        private void OpenNicknameWindow(SelectorType selectorType, Action callback)
        {
            // With no auth manager nothing opens, matching CheckNameAndSkin, which then lets play
            // proceed.
            if (authManager_ == null) return;
            playerNicknameManager_.OpenNicknameWindow(selectorType, callback);
            // Removed before adding, so reopening the window keeps one subscription.
            playerNicknameManager_.OnNicknameChanged -= SkinSelectorOnSkinSeleted;
            playerNicknameManager_.OnNicknameChanged += SkinSelectorOnSkinSeleted;
        }
        
        private void OpenNicknameWindowDelayed()
        {
            // The nickname window opens in Commit mode only when this .2f timer completes, not on
            // the click itself.
            var unityTimer = new UnityTimer(.2f, false);
            unityTimer.Completeted += () => { OpenNicknameWindow(SelectorType.Commit, null); };
            unityTimer.Start();
        }

        private void OpenSelectPvpModeWindow(int mapId = 0)
        {
            // mapId 0 or an unknown id gives null, so the mode falls back to 3, which
            // GoToMultiplayer loads as TeamPVP; the start itself is deferred to the next update.
            var mapData = ContentMap.CommonIslands.Values.FirstOrDefault(data => data.id == mapId);
            var lastPlayedGameMode = mapData?.mode_id ?? 3;
            
            UnityEvent.OnNextUpdate(() => { HandleGameModeClicked(lastPlayedGameMode, mapId); });
        }

        private void OpenShop()
        {
            // The arsenal button switches to the Show HUD state, unlike the shop, grenade and aid
            // kit buttons, which go to Buy.
            statisticsDataManager_.ArsenalClicked();
            hudStateSwitcher_.Switch(GameStateHudType.Show);
        }
        
        private void OpenShopHud()
        {
            // The static shop fields are set before the switch so the Buy HUD opens on the chosen
            // slot; AddGrenade and AddAidKit repeat this with their own slot.
            ShopHudProject.FromInventory = false;
            ShopHudProject.SelectSlot = ArtikulSlotType.AUTOMATIC;
            hudStateSwitcher_.Switch(GameStateHudType.Buy);
        }

        private void AddGrenade()
        {
            ShopHudProject.FromInventory = false;
            ShopHudProject.SelectSlot = ArtikulSlotType.GRENADE;
            hudStateSwitcher_.Switch(GameStateHudType.Buy);
        }

        private void AddAidKit()
        {
            ShopHudProject.FromInventory = false;
            ShopHudProject.SelectSlot = ArtikulSlotType.AID_KIT;
            hudStateSwitcher_.Switch(GameStateHudType.Buy);
        }

        private void PlacePlayerCenter()
        {
            // Controls are turned off before spawning in lobby mode.
            myPlayerManager_.EnablePlayerControls(false);
            playerSpawnManager_.mode = SpawnMode.LobbyState;
            playerSpawnManager_.Spawn();
        }

        private void SkinSelectorOnSkinSeleted()
        {
            // The model's nickname and skin are pushed to the auth manager and the HUD, then the
            // handler unsubscribes so it runs once per opening of the nickname window.
            authManager_.SetupPers(myPlayerManager_.model.nickname, myPlayerManager_.model.SkinId, null);
            authManager_.EditSkinAndName(myPlayerManager_.model.SkinId, 
                myPlayerManager_.model.nickname);
            hud_.UpdatePlayerSkinInfo(myPlayerManager_.model.nickname, myPlayerManager_.model.level);
            playerNicknameManager_.OnNicknameChanged -= SkinSelectorOnSkinSeleted;
        }

        private void TryOpenSelectRandomPvpModeWindow(int mapId)
        {
            // For a player without name and skin clicking with mapId 7, the nickname window
            // receives a callback that calls this method again with 7, repeating the check.
            if (!CheckNameAndSkin(mapId)) return;
            // The mode window opens only through the chest slot check's callback, while the
            // statistics event below is sent at once.
            ChestsManager.CheckEmptyRewardChestsSlots(() => { OpenSelectPvpModeWindow(mapId); });
            statisticsDataManager_.SelectGameModeClicked();
        }

        private bool CheckNameAndSkin(int mapId)
        {
            if (authManager_ == null || authManager_.IsNameAndSkinSelected()) return true;
            OpenNicknameWindow(SelectorType.Enter, () => { TryOpenSelectRandomPvpModeWindow(mapId); });
            return false;
        }
        
        private void ValidateSelectedKit()
        {
            if (!GuiModuleHolder.TryGet(out InventoryHudProject invHud)) return;
            
            invHud.ValidateSelectedKit();
        }
    }
}
