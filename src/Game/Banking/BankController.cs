/*
 * Connects the bank window to in-app purchasing and ads. LoadBank creates the window once and
 * routes its connect, purchase, soft-purchase and ads clicks to IAPController or AdsManager, while
 * IAPController's connection, wait-screen and not-enough-gold notifications go back to the window.
 * Opening the bank hides the local player and refreshes the product list; closing restores the
 * player's earlier visibility. The static ShowBankWith overloads only record which bank tab is
 * wanted and broadcast a request, so they work without an instance.
 */
using SolleTo;
using SolleTo.Infrastructure;
using EvriNex;
using CraftyNetworkEngine;
using Game.GameStates;
using Game.Banking;
using EvriNex.Banking;

namespace Game.Banking
{
    public class BankController : PermanentSingleton
    {
        private BankWindowProject bankWindow_;
        private IAPController iapController_;
        private EvriNex.Player.ActorHolder _actorHolder;
        private AdsManager adsManager_;
        /// <summary>
        /// Starts true so that a close handled before any open leaves the player visible.
        /// </summary>
        private bool playerVisibleBeforeBank_ = true;

        public override void Dispose()
        {
            // The window, IAP and ads handlers are detached only when the window exists, since
            // LoadBank attaches them together after creating it.
            if (bankWindow_ != null)
            {
                iapController_.OnConnected -= UpdateProducts;
                iapController_.ShowWaitScreen -= bankWindow_.OnShowWaitScreen;
                iapController_.OnNotEnoughGold -= bankWindow_.OnNotEnoughGold;

                bankWindow_.ConnectClicked -= TryConnect;
                bankWindow_.PurchaseClicked -= TryPurchase;
                bankWindow_.PurchaseSoftClicked -= TryPurchaseSoft;
                bankWindow_.AdsButtonClicked -= ShowAd;
                bankWindow_.ViewChanged -= HandleViewChanged;

                adsManager_.AdRewardReceived -= OnAdRewardReceived;
            }

            LobbyStateController.OnActorHolderCreated -= OnActorHolderCreated;
        }

        //  =========================  PUBLIC  =========================
        public void LoadBank()
        {
            SingletonManager.Get<AdsManager>(out adsManager_);
            adsManager_.AdRewardReceived += OnAdRewardReceived;

            // Repeated calls stop here, so the window is created and its handlers attached only
            // once.
            if (bankWindow_ != null)
            {
                return;
            }

            bankWindow_ = EvriNex.GuiModuleHolder.Add<BankWindowProject>();
            SingletonManager.Get<IAPController>(out iapController_);

            bankWindow_.ConnectClicked += TryConnect;
            bankWindow_.PurchaseClicked += TryPurchase;
            bankWindow_.PurchaseSoftClicked += TryPurchaseSoft;
            bankWindow_.AdsButtonClicked += ShowAd;
            bankWindow_.ViewChanged += HandleViewChanged;

            // When the store finishes connecting, the product list is filled without another
            // click.
            iapController_.OnConnected += UpdateProducts;
            iapController_.ShowWaitScreen += bankWindow_.OnShowWaitScreen;
            iapController_.OnNotEnoughGold += bankWindow_.OnNotEnoughGold;

            LobbyStateController.OnActorHolderCreated += OnActorHolderCreated;
        }

        /// <summary>
        /// Does not open the window itself: it stores the requested type on
        /// BankWindowProject.NeedBankType and lets listeners of the broadcaster react.
        /// </summary>
        public static void ShowBankWith(BankInappType bankType)
        {
            Log.Info("BankController::ShowBankWith {0}", bankType);
            EvriNex.Banking.BankWindowProject.NeedBankType = bankType;

            // Send event for other components
            var broadcaster = SingletonManager.Get<GameEngineDataBroadcaster>();
            broadcaster.ReportBankWindowRequired();
        }

        public static void ShowBankWith(int moneyType)
        {
            Log.Info("BankController::ShowBankWith {0}", moneyType);
            // MoneyType.REAL maps to GOLD and MoneyType.GAME to BULLETBUCKS; any other value keeps
            // this GOLD default, so ShowBankWith(99) still opens on GOLD.
            BankInappType type = BankInappType.GOLD;

            switch (moneyType)
            {
                case (int)MoneyType.REAL:
                    {
                        type = BankInappType.GOLD;
                        break;
                    }
                case (int)MoneyType.GAME:
                    {
                        type = BankInappType.BULLETBUCKS;
                        break;
                    }
            }

            ShowBankWith(type);
        }

        //  =========================  PRIVATE  =========================

        private void OnActorHolderCreated(EvriNex.Player.ActorHolder holder)
        {
            _actorHolder = holder;
        }

        private void HandleViewChanged(object sender, SolleTo.Infrastructure.BoolEventArguments e)
        {
            // The handler reads bankWindow_.Visible and does not use the event arguments.
            Log.Info("BankController::HandleViewChanged {0}", bankWindow_.Visible);

            // While the bank is open the local player is hidden by game logic, and shown again as
            // before when it closes; the product list is refreshed every time it opens.
            if (bankWindow_.Visible)
            {
                // The current visibility is saved before forcing it off, so the close branch can
                // put back exactly what was there.
                playerVisibleBeforeBank_ = SingletonManager.Get<EvriNex.Player.MyPlayerManager>().model.visibility.ByGameLogic;
                SingletonManager.Get<EvriNex.Player.MyPlayerManager>().model.visibility.ByGameLogic = false;
                // ReadyToShow is set before UpdateProducts fills the list.
                bankWindow_.ReadyToShow = true;
                UpdateProducts();
            }
            else
            {
                SingletonManager.Get<EvriNex.Player.MyPlayerManager>().model.visibility.ByGameLogic = playerVisibleBeforeBank_;
            }

            // The left-side grid is hidden while the bank is open and shown again when it closes.
            SingletonManager.Get<EvriNex.Infrastructure.NguiManager>().UiRoot.LeftSideGrid.gameObject.SetActive(!bankWindow_.Visible);
        }

        private void OnAdRewardReceived()
        {

        }

        private void OnPurchaseReceived()
        {

        }

        private void TryConnect()
        {
            iapController_.InitializePurchasing();
        }

        private void TryPurchase(string inappId)
        {
            iapController_.TryPurchase(inappId);
        }

        private void TryPurchaseSoft(int id)
        {
            iapController_.TryPurchaseSoft(id);
        }

        private void ShowAd()
        {
            Log.Info("BankController::ShowAd");
            adsManager_.TryShowAd();
        }

        /// <summary>
        /// Refreshes the window from the IAP controller's product lists, choosing sale or regular
        /// products.
        /// </summary>
        private void UpdateProducts()
        {
            Log.Info("BankController::UpdateProducts");

            // The window is switched to its connected or disconnected view before any early
            // return, so an uninitialized store still updates the view.
            bankWindow_.SwitchConnected(iapController_.IsInitialized());

            if (!iapController_.IsInitialized())
            {
                Log.Info("BankController::UpdateProducts iapController_ not Initialized");
                // Starts store initialization and returns; OnConnected later calls this method
                // again to fill the list.
                iapController_.InitializePurchasing();
                return;
            }
            // Empty lists are filled before being passed to the window.
            if (iapController_.StoreInApps.Count == 0)
            {
                iapController_.TryFillStoreInApps();
            }
            if (iapController_.SaleInApps.Count == 0)
            {
                iapController_.TryFillSaleInApps();
            }

            Game.Stocks.SaleController stockController;
            if (SingletonManager.TryGet(out stockController))
            {
                // Sale products are shown only when a SaleController is registered and has an
                // active sale; otherwise, including when no SaleController exists, the regular
                // store list is used.
                if (stockController.sale != null)
                {
                    bankWindow_.UpdateProducts(iapController_.SaleInApps);
                }
                else
                {
                    bankWindow_.UpdateProducts(iapController_.StoreInApps);
                }
            }
            else
            {
                bankWindow_.UpdateProducts(iapController_.StoreInApps);
            }
        }
    }
}
