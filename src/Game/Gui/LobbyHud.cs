/*
 * Builds the lobby heads-up display from the "UILobbyPanel" prefab under the NGUI root and exposes
 * some of its containers to other code. The constructor gets singleton managers, registers panel
 * widgets with the inherited hudStateSwitcher under HudStateBitmask groups, and binds buttons
 * through ButtonSet.Up to private handlers. Most handlers only raise a public event, so the
 * screen's real behaviour lives in the subscribers. The PvP and chest-ad buttons lock each other
 * out for a short UnityTimer so that matchmaking and an ad are not started together. Dispose
 * removes the nickname and hudStateSwitcher subscriptions and destroys the panel.
 */
using System;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using EvriNex.Managers;
using EvriNex.Player;
using CraftyMultiplayerEngine;
using CraftyNetworkEngine;
using Game.Banking;
using Game.Tutorial;
using UnityEngine;

namespace Game.Gui
{
    /// <summary>
    /// prefabsManager, nguiManager and hudStateSwitcher are not declared here, so they come from
    /// HeadUpDisplay; their state is shared with the rest of the HUD.
    /// </summary>
    public class LobbyHud : HeadUpDisplay
    {
        /// <summary>
        /// Root of the instantiated prefab. Every container property and handler reads widgets
        /// through it, so they are valid only from construction until Dispose destroys its
        /// GameObject.
        /// </summary>
        private LobbyPanelHierarchy lobbyPanel_;
        /// <summary>
        /// Holds the PlayerNicknameManager whose OnNicknameChanged event re-runs
        /// UpdatePlayerNicknameWidget.
        /// </summary>
        private readonly PlayerNicknameManager playerSkinsManager_;
        private readonly MyPlayerManager myPlayerManager_;
        private readonly WindowsManager _windowsManager;
        private readonly CasinoWidget _casinoWidget;
        private readonly QueueManager queueManager_;
        private readonly AdsManager adsManager_;
        private readonly SlotManager _slotManager;
        private readonly NetworkShopManager _shopManager;
        private readonly LobbyRecommendationWidget _recommenadtionWidget;

        private bool _isVisible;

        /// <summary>
        /// Set by ReportChestAdButtonClicked and cleared when its timer completes; while true,
        /// ReportPvpClicked returns at once.
        /// </summary>
        private bool pvpButtonFreezed;

        /// <summary>
        /// The mirror of pvpButtonFreezed: set by ReportPvpClicked, and while true
        /// ReportChestAdButtonClicked does nothing.
        /// </summary>
        private bool adsButtonFreezed;

        /// <summary>
        /// Each event is raised only after a null check, so a click with no subscriber does
        /// nothing. Dispose sets the first six of these events to null.
        /// </summary>
        public event Action ChestButtonClicked;
        public event Action ToArsenalButtonClicked;
        public event Action ToShopButtonClicked;
        /// <summary>
        /// Carries MultiPlayerDataStorage.islandId, read at the moment the matchmaking window runs
        /// its FinalAction.
        /// </summary>
        public event Action<int> ToRandomPvpButtonClicked;
        public event Action BackFromPvpButtonClicked;
        public event Action ReadyForPvpButtonClicked;
        public event Action SweethomeButtonClicked;
        public event Action ClanButtonClicked;
        public event Action AddGrenadeButtonClicked;
        public event Action AddAidKitButtonClicked;
        public event Action CheatsButtonClicked;
        public event Action ChangeNicknameButtonClicked;

        /// <summary>
        /// The container properties pass panel widgets to other code, which can place its own
        /// content inside them.
        /// </summary>
        public UIWidget DailyChestContainer
        {
            get { return lobbyPanel_.dailyChestContainer; }
        }

        public UIWidget WinstreakContainer
        {
            get { return lobbyPanel_.winstreakContainer; }
        }

        public UIWidget GotchaContainer
        {
            get { return lobbyPanel_.gotchaContainer; }
        }

        public UIWidget NameWidget
        {
            get { return lobbyPanel_.nameWidget; }
        }

        public UIWidget SpecialOfferContainer
        {
            get { return lobbyPanel_.specialOfferWidget; }
        }

        public UIWidget PopupContainer
        {
            get { return lobbyPanel_.popupContainer; }
        }

        public UIWidget FreeContainer
        {
            get { return lobbyPanel_.freeContainer; }
        }

        public LobbyHud()
        {
            // The managers are fetched before any panel setup, because SetupStateButtons, the kits
            // widget and the nickname subscription below all use them.
            SingletonManager.Get(out myPlayerManager_);
            SingletonManager.Get(out playerSkinsManager_);
            SingletonManager.Get(out _windowsManager);
            SingletonManager.Get(out queueManager_);
            SingletonManager.Get(out adsManager_);
            SingletonManager.Get(out _slotManager);
            SingletonManager.Get(out _shopManager);

            // The panel is parented to the NGUI UiRoot, and the container is anchored to the same
            // object just below.
            lobbyPanel_ = prefabsManager.InstantiateIn<LobbyPanelHierarchy>("UILobbyPanel",
                nguiManager.UiRoot.transform);

            lobbyPanel_.lobbyPanel.depth = 2;

            lobbyPanel_.container.SetAnchor(nguiManager.UiRoot.gameObject);

            hudStateSwitcher.Register((long)HudStateBitmask.PVP_INFO, lobbyPanel_.pvpInfoWidget);

            // Hides the panel's own chest button. The chest button inside moneyWidget is the one
            // wired to OnOpenChest.
            lobbyPanel_.chestButton.gameObject.SetActive(false);
            // Needs lobbyPanel_ to be assigned already, because both setup methods register its
            // child widgets.
            SetupStateButtons();
            SetupSkinAndNickname();

            playerSkinsManager_.OnNicknameChanged += UpdatePlayerNicknameWidget;

            // Seeds the name and level labels from the player model. UpdatePlayerSkinInfo
            // overwrites them later.
            lobbyPanel_.nameLabel.text = myPlayerManager_.model.nickname;
            lobbyPanel_.levelLabel.text = myPlayerManager_.model.level.ToString();
            lobbyPanel_.KitsWidget.SetData(myPlayerManager_, _slotManager, _shopManager);

            _recommenadtionWidget = new LobbyRecommendationWidget(lobbyPanel_.recommendationContainer.gameObject);

            // The bank button and the money button both open the gold page of the bank.
            ButtonSet.Up(lobbyPanel_.moneyWidget.BankButton,
                OnOpenBank, ButtonSetGroup.HudButtons, true);
            ButtonSet.Up(lobbyPanel_.moneyWidget.moneyButton,
                OnOpenBank, ButtonSetGroup.HudButtons, true);
            ButtonSet.Up(lobbyPanel_.moneyWidget.ChestButton,
                OnOpenChest, ButtonSetGroup.HudButtons, true);
            ButtonSet.Up(lobbyPanel_.sweetHomeButton,
                OnOpenSweetHome, ButtonSetGroup.HudButtons, true);
            ButtonSet.Up(lobbyPanel_.clanButton,
                OnOpnenClan, ButtonSetGroup.HudButtons, true);
            ButtonSet.Up(lobbyPanel_.addGrenadeButton,
                OnAddGrenadeClick, ButtonSetGroup.HudButtons, true);
            ButtonSet.Up(lobbyPanel_.addAidKitButton,
                OnAddAidKitClick, ButtonSetGroup.HudButtons, true);
            ButtonSet.Up(lobbyPanel_.changeNicknameButton,
                OnChangeNicknameClick, ButtonSetGroup.HudButtons, true);

            lobbyPanel_.cheatsButton.gameObject.SetActive(false);

            // This subscription is made last, so _recommenadtionWidget already exists before
            // OnHudSwitched can call Update on it.
            hudStateSwitcher.Changed += OnHudSwitched;
        }

        public override void Dispose()
        {
            // Undoes the constructor's subscriptions before the widgets they touch are destroyed.
            hudStateSwitcher.Changed -= OnHudSwitched;

            _recommenadtionWidget.Dispose();

            ChestButtonClicked = null;
            ToArsenalButtonClicked = null;
            ToShopButtonClicked = null;
            ToRandomPvpButtonClicked = null;
            BackFromPvpButtonClicked = null;
            ReadyForPvpButtonClicked = null;

            if (playerSkinsManager_ != null)
                playerSkinsManager_.OnNicknameChanged -= UpdatePlayerNicknameWidget;

            if (lobbyPanel_ != null)
            {
                // Destroying the root GameObject removes the whole panel, so no widget is
                // destroyed one by one.
                UnityEngine.Object.Destroy(lobbyPanel_.gameObject);
            }
        }

        /// <summary>
        /// Works only when the newly selected HUD state contains the LOBBY_STATES bits. It then
        /// refreshes the recommendation widget and sets the player model's visibility.ByGameLogic
        /// to true. Other states leave both unchanged.
        /// </summary>
        private void OnHudSwitched()
        {
            if (hudStateSwitcher.SelectedType.Contains((long)HudStateBitmask.LOBBY_STATES))
            {
                Update();
                SingletonManager.Get<MyPlayerManager>().model.visibility.ByGameLogic = true;
            }
        }

        private void Update()
        {
            _recommenadtionWidget.Update();
        }

        /// <summary>
        /// Toggles the GameObject directly, apart from the IN_PVP_LOBBY registration of the same
        /// button.
        /// </summary>
        public void SetActiveStartButton(bool isActive)
        {
            lobbyPanel_.startButton.gameObject.SetActive(isActive);
        }

        private void SetupSkinAndNickname()
        {
            hudStateSwitcher.Register((long)HudStateBitmask.PLAYER_INFO, lobbyPanel_.nameLabel);
            // The level label's parent is registered rather than the label itself, so its whole
            // container is switched with PLAYER_INFO.
            hudStateSwitcher.Register((long)HudStateBitmask.PLAYER_INFO,
                                      lobbyPanel_.levelLabel.transform.parent.gameObject);

            UpdatePlayerNicknameWidget();
        }

        /// <summary>
        /// Sets the start button text from the current game mode. SANDBOX uses
        /// "UI_SandboxSpawnButton", HIDE_N_SEEK uses "UI_HnsSpawnButton", and any other mode falls
        /// back to "UI_PvpSpawnButton", the same text SetupStateButtons sets first.
        /// </summary>
        public void OverrideStateButtons()
        {
            if (MultiPlayerDataStorage.gameMode == CraftyNetworkEngine.GameModeTypes.SANDBOX)
            {
                SetButtonText(lobbyPanel_.startButton, Localisations.Get("UI_SandboxSpawnButton"));
                return;
            }
            if (MultiPlayerDataStorage.gameMode == CraftyNetworkEngine.GameModeTypes.HIDE_N_SEEK)
            {
                SetButtonText(lobbyPanel_.startButton, Localisations.Get("UI_HnsSpawnButton"));
                return;
            }
            SetButtonText(lobbyPanel_.startButton, Localisations.Get("UI_PvpSpawnButton"));
        }

        /// <summary>
        /// Groups widgets by HudStateBitmask: the PvP button and recommendations under LOBBY, and
        /// the navigation, money, offer and consumable widgets under IN_PVP. The start button and
        /// roller go under IN_PVP_LOBBY, the back button under UNMOVABLE_PVP_LOBBY and the menu
        /// under INROUND_IN_UFC. The buttons are then bound to their handlers.
        /// </summary>
        private void SetupStateButtons()
        {
            SetButtonText(lobbyPanel_.pvpButton, Localisations.Get("UI_lobby_PvpButton"));
            hudStateSwitcher.Register((long)HudStateBitmask.LOBBY, lobbyPanel_.pvpButton);
            hudStateSwitcher.Register((long)HudStateBitmask.LOBBY, lobbyPanel_.recommendationContainer);

            hudStateSwitcher.Register((long)HudStateBitmask.IN_PVP, lobbyPanel_.arsenalButton);
            hudStateSwitcher.Register((long)HudStateBitmask.IN_PVP, lobbyPanel_.shopButton);
            hudStateSwitcher.Register((long)HudStateBitmask.IN_PVP, lobbyPanel_.dailyChestContainer);
            hudStateSwitcher.Register((long)HudStateBitmask.IN_PVP, lobbyPanel_.winstreakContainer);
            hudStateSwitcher.Register((long)HudStateBitmask.IN_PVP, lobbyPanel_.freeContainer);
            hudStateSwitcher.Register((long)HudStateBitmask.IN_PVP, lobbyPanel_.moneyWidget);
            hudStateSwitcher.Register((long)HudStateBitmask.IN_PVP, lobbyPanel_.specialOfferWidget);
            hudStateSwitcher.Register((long)HudStateBitmask.IN_PVP, lobbyPanel_.sweetHomeButton);
            hudStateSwitcher.Register((long)HudStateBitmask.IN_PVP, lobbyPanel_.clanButton);
            hudStateSwitcher.Register((long)HudStateBitmask.IN_PVP, lobbyPanel_.addGrenadeButton);
            hudStateSwitcher.Register((long)HudStateBitmask.IN_PVP, lobbyPanel_.addAidKitButton);

            lobbyPanel_.cheatsButton.gameObject.SetActive(false);

            SetButtonText(lobbyPanel_.startButton, Localisations.Get("UI_PvpSpawnButton"));
            hudStateSwitcher.Register((long)HudStateBitmask.IN_PVP_LOBBY, lobbyPanel_.startButton);
            hudStateSwitcher.Register((long)HudStateBitmask.IN_PVP_LOBBY, lobbyPanel_.rollerContainer);

            hudStateSwitcher.Register((long)HudStateBitmask.UNMOVABLE_PVP_LOBBY, lobbyPanel_.backButton);
            hudStateSwitcher.Register((long)HudStateBitmask.INROUND_IN_UFC, lobbyPanel_.menuButton);

            ButtonSet.Up(lobbyPanel_.pvpButton, ReportPvpClicked, ButtonSetGroup.HudButtons, true);
            ButtonSet.Up(lobbyPanel_.arsenalButton, ReportArsenalClicked, ButtonSetGroup.HudButtons, true);
            ButtonSet.Up(lobbyPanel_.shopButton, ReportShopClicked, ButtonSetGroup.HudButtons, true);
            ButtonSet.Up(lobbyPanel_.startButton, ReportReadyForPvpClicked, ButtonSetGroup.HudButtons, true);
            ButtonSet.Up(lobbyPanel_.backButton, ReportBackFromPvpClicked, ButtonSetGroup.HudButtons, true);
            ButtonSet.Up(lobbyPanel_.menuButton, OnMenuClick, ButtonSetGroup.HudButtons, true);
            // These two widgets join the HudButtons group without a click handler.
            ButtonSet.Up(lobbyPanel_.pvpInfoWidget, ButtonSetGroup.HudButtons);
            ButtonSet.Up(lobbyPanel_.nameWidget, ButtonSetGroup.HudButtons);
        }

        /// <summary>
        /// The first UILabel found on the button or its children receives the text, so every button
        /// passed here must have one.
        /// </summary>
        private void SetButtonText(UIButton button, string text)
        {
            var label = button.gameObject.GetComponentInChildren<UILabel>();
            label.text = text;
        }

        private void UpdatePlayerNicknameWidget()
        {
            // A null or empty nickname hides the whole name widget. Any other value shows it, and
            // the label text is set elsewhere.
            var visible = !string.IsNullOrEmpty(myPlayerManager_.model.nickname);

            lobbyPanel_.nameWidget.gameObject.SetActive(visible);
        }

        public void UpdatePlayerSkinInfo(string name, int level)
        {
            lobbyPanel_.nameLabel.text = name;
            lobbyPanel_.levelLabel.text = level.ToString();
        }

        /// <summary>
        /// Updates only while the panel's own GameObject is active. The localised text loses its
        /// "%time%" placeholder because the count is shown in a separate label. The float is
        /// truncated before formatting, so 12.9 becomes 12.
        /// </summary>
        internal void SetTime(float time)
        {
            if (lobbyPanel_.gameObject.activeSelf)
            {
                var newtext = Localisations.Get("UI_PvpForceRespawnCounterText");
                newtext = newtext.Replace("%time%", string.Empty);

                lobbyPanel_.pvpInfoLabel.text = newtext;
                lobbyPanel_.pvpInfoLabelCount.text = TimeUtils.ToTimerCounter((int)time);
            }
        }

        private void ReportChestButtonClicked()
        {
            if (ChestButtonClicked != null)
            {
                ChestButtonClicked();
            }
        }

        /// <summary>
        /// Does nothing while a PvP click holds adsButtonFreezed. Otherwise it asks the ads manager
        /// for an ad and blocks the PvP button until the 2f UnityTimer completes.
        /// </summary>
        public void ReportChestAdButtonClicked()
        {
            if (adsButtonFreezed)
                return;

            Log.Info("LobbyHUD::ReportChestAdButtonClicked");
            adsManager_.TryShowAd();
            pvpButtonFreezed = true;
            var timer = new UnityTimer(2f, true);
            timer.Completeted += () =>
            {
                pvpButtonFreezed = false;
            };
        }

        private void ReportArsenalClicked()
        {
            if (ToArsenalButtonClicked != null)
            {
                ToArsenalButtonClicked();
            }

            // The statistics event is sent even when nobody subscribes to ToArsenalButtonClicked.
            StatisticsManager.SendEvent("af_inventory_open");
        }

        private void ReportShopClicked()
        {
            if (ToShopButtonClicked != null)
            {
                ToShopButtonClicked();
            }
        }

        private void ReportReadyForPvpClicked()
        {
            // The start button is hidden before the event is raised, so repeated clicks are
            // blocked. It stays hidden even when there are no subscribers, in which case only an
            // error is logged.
            SetActiveStartButton(false);
            Log.Info("[LobbyHud::ReportReadyForPvpClicked] Click ready for pvp button");
            if (ReadyForPvpButtonClicked == null)
            {
                Log.Error("[LobbyHud::ReportReadyForPvpClicked] There are no any subscribers for ReadyForPvpButtonClicked");
            }

            if (ReadyForPvpButtonClicked != null) ReadyForPvpButtonClicked();
        }

        private void ReportBackFromPvpClicked()
        {
            if (BackFromPvpButtonClicked != null)
            {
                BackFromPvpButtonClicked();
            }
        }

        /// <summary>
        /// Ignored while an ad click holds pvpButtonFreezed. Otherwise it locks the ad button for
        /// the 2f timer, reports the fight-button tutorial event, opens matchmaking through
        /// QueryMapPvp and records the FightEnter statistic.
        /// </summary>
        private void ReportPvpClicked()
        {
            if (pvpButtonFreezed)
                return;

            Log.Info("[LobbyHud::ReportPvpClicked]");

            adsButtonFreezed = true;
            var timer = new UnityTimer(2f, true);
            timer.Completeted += () =>
            {
                adsButtonFreezed = false;
            };

            TutorialController.ProcessEvent(TutorialEventType.LobbyPushFightButton);

            QueryMapPvp();

            StatisticsManager.TrySendEvent(StatisticsManager.UserStat.FightEnter);
        }

        public void QueryMapPvp(Action callback = null)
        {
            Log.Info("[LobbyHud::QueryMapPvp] islandId:{0}", MultiPlayerDataStorage.islandId);

            // Without a callback, the window's FinalAction raises ToRandomPvpButtonClicked with
            // the islandId read when that action runs, not when this method runs.
            var matchmakingWindowCallback = callback ?? (() => ReportRandomPvpClicked(MultiPlayerDataStorage.islandId));
            var matchmakingWindow = GuiModuleHolder.Get<MatchmakingWindow>();
            matchmakingWindow.FinalAction = matchmakingWindowCallback;
            // The window is toggled, so a call made while it is already open may close it rather
            // than open it again.
            WindowsManagerShortcut.ToggleWindow(matchmakingWindow);

            // The AuthorisationWithSkins object is created with the default queue before the task
            // below is added to the same queue. That task also reads islandId only when it
            // executes.
            new AuthorisationWithSkins(0, queueManager_.DefaultQueue);
            queueManager_.AddTask(() => matchmakingWindow.UserEnteredPvp(CraftyNetworkEngine.MultiPlayerDataStorage.islandId));
        }

        private void ReportRandomPvpClicked(int mapId)
        {
            if (ToRandomPvpButtonClicked != null)
                ToRandomPvpButtonClicked(mapId);
        }

        private void OnMenuClick()
        {
            // Toggles the in-game menu through the cached WindowsManager and then logs the
            // settings-open event.
            _windowsManager.ToggleInGameMenu();
            StatisticsManager.SendEvent("af_open_settings");
        }

        private void OnOpenBank()
        {
            BankController.ShowBankWith(BankInappType.GOLD);
        }

        private void OnOpenChest()
        {
            ReportChestButtonClicked();
        }

        private void OnOpenSweetHome()
        {
            if (SweethomeButtonClicked != null)
                SweethomeButtonClicked();
        }

        private void OnOpnenClan()
        {
            if (ClanButtonClicked != null)
                ClanButtonClicked();
        }

        private void OnAddGrenadeClick()
        {
            if (AddGrenadeButtonClicked != null)
                AddGrenadeButtonClicked();
        }

        private void OnAddAidKitClick()
        {
            if (AddAidKitButtonClicked != null)
                AddAidKitButtonClicked();
        }

        private void OnChangeNicknameClick()
        {
            if (ChangeNicknameButtonClicked != null)
                ChangeNicknameButtonClicked();
        }

        private void OnOpenCheats()
        {
        }
    }
}
