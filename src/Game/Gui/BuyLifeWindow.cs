using SolleTo.Infrastructure;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using EvriNex.Player;
using EvriNex;
using SolleTo.Utils.Unity;
using Content;

namespace Game.Gui
{
    /// <summary>
    /// Shows the one-life price and hides the buy button while energy is at its maximum.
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

            SetContent(windowHierarchy_.transform);

            // Energy and view changes both refresh the button; Clear removes both subscriptions.
            playerDataManager_.OnEnergyChanged += UpdateWindow;
            ViewChanged += HandleViewChanged;
            UpdateWindow();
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
        /// Must be called, or the energy event keeps this window alive after it is closed.
        /// </summary>
        public override void Clear()
        {
            playerDataManager_.OnEnergyChanged -= UpdateWindow;
            ViewChanged -= HandleViewChanged;
        }

        private PlayerDataManager playerDataManager_;
        private BuyHealthWindowHierarchy windowHierarchy_;
    }
}
