using SolleTo.Infrastructure;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using EvriNex.Player;
using EvriNex;
using SolleTo.Utils.Unity;
using Content;
using CraftyNetworkEngine;
using Game.Banking;

namespace Game.Gui
{
    /// <summary>
    /// Shows the one-life price and hides the buy button while energy is at its maximum. The buy
    /// sends the purchase (too few crystals open the bank); its answer adds the life and closes.
    /// </summary>
    [System.Obsolete]
    public class BuyLifeWindow : GameWindow
    {
        public BuyLifeWindow() : base(true, true)
        {
            PrefabsManagerNGUI prefabsManagerNGUI;
            SingletonManager.Get<PrefabsManagerNGUI>(out prefabsManagerNGUI);
            SingletonManager.Get<PlayerDataManager>(out playerDataManager_);
            windowHierarchy_ = prefabsManagerNGUI.InstantiateNGUIIn<BuyHealthWindowHierarchy>(
                                                    "UIBuyHealthWindow", nguiManager.UiRoot.gameObject);

            int currentPriceInCrystals = ContentMap.ProjectSettings.oneLifePriceInCrystals;
            windowHierarchy_.crystalsPrice.text = currentPriceInCrystals.ToString();

            ButtonSet.Up(windowHierarchy_.buyButton, TryBuyLife, ButtonSetGroup.InWindow, true);
            SingletonManager.Get(out shopOnline_);

            SetContent(windowHierarchy_.transform);

            // Energy and view changes both refresh the button; Clear removes both subscriptions.
            playerDataManager_.OnEnergyChanged += UpdateWindow;
            ViewChanged += HandleViewChanged;
            UpdateWindow();
        }

        private void TryBuyLife()
        {
            if (!SingletonManager.Get<MyPlayerManager>().IsEnoughMoney((int)MoneyType.REAL, ContentMap.ProjectSettings.oneLifePriceInCrystals))
            {
                BankController.ShowBankWith((int)MoneyType.REAL);
                return;
            }
            // Each game state builds its own shop online: the purchase goes through the current one.
            shopOnline_.BuyEnergyReceived -= HandleBuyEnergyReceived;
            SingletonManager.Get(out shopOnline_);
            shopOnline_.BuyEnergyReceived += HandleBuyEnergyReceived;
            shopOnline_.SendBuyEnergy();
        }

        private void HandleBuyEnergyReceived(RemoteMessageEventArgs args)
        {
            playerDataManager_.AddEnergy();
            Level level = SingletonManager.Get<LevelsManager>().currentLevel;
            SingletonManager.Get<PistatConductor>().SendBuyLife(ContentMap.ProjectSettings.oneLifePriceInCrystals, 1, level.Id, level.MapFileShort);
            windowsManager.ToggleWindow(this);
        }

        private void UpdateWindow()
        {
            if (playerDataManager_.IsMaxEnergy)
                GameObjectUtils.SwitchActive(windowHierarchy_.buyButton.gameObject, false);
            else
                GameObjectUtils.SwitchActive(windowHierarchy_.buyButton.gameObject, true);
        }

        /// <summary>
        /// Refreshes only while the window is visible, because energy may have changed while it was
        /// hidden.
        /// </summary>
        private void HandleViewChanged(object sender, BoolEventArguments e)
        {
            if (Visible)
                UpdateWindow();
        }

        /// <summary>
        /// Must be called, or the energy and purchase events keep this window alive after it is
        /// closed.
        /// </summary>
        public override void Clear()
        {
            playerDataManager_.OnEnergyChanged -= UpdateWindow;
            ViewChanged -= HandleViewChanged;
            shopOnline_.BuyEnergyReceived -= HandleBuyEnergyReceived;
        }

        private PlayerDataManager playerDataManager_;
        private HttpShopOnline shopOnline_;
        private BuyHealthWindowHierarchy windowHierarchy_;
    }
}
