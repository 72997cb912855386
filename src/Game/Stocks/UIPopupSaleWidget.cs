/*
 * Controls the lobby sale popup, a prefab with an image, a description, a timer and bank and close
 * buttons. InitUIRoot instantiates it, wires the buttons, subscribes Tick to the sale controller's
 * timer and hides it; Dispose removes that subscription. UpdateWidget fills the popup from a sale
 * entry and queues Show through QueueManager. Tick keeps the timer label current and hides the
 * popup when the sale is null. Both buttons hide the popup, and the bank button first opens the
 * bank on gold.
 */
using System;
using UnityEngine;

using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Infrastructure;
using EvriNex.Windows;
using EvriNex.ShapeEngine;

namespace Game.Stocks
{
    using Game.Banking;
    using Game.Gui;

    /// <summary>
    /// Empty CatalogItem subclass used as the item type of the popup's CatalogLoader.
    /// </summary>
    public class PopupSaleWidgetCatalogItem : CatalogItem { }
    
    public class LobbyPopupSaleWidgetController : IDisposable
    {
        private UnityTimer _timer;
        private UIWidget _rootContainer;
        private UILobbyPopupSaleWidgetHierarchy _root;
        private CatalogLoader<PopupSaleWidgetCatalogItem> _catalogLoader;
        private PrefabsManager _prefabsManager;
        private TimeManager _timeManager;

        private SaleController  _saleController;


        public LobbyPopupSaleWidgetController()
        {
        }

        public void InitUIRoot(UIWidget container)
        {
            Log.Info("LobbyPopupSaleWidgetController -> InitUIRoot");


            SingletonManager.Get(out _prefabsManager);
            SingletonManager.Get(out _timeManager);
            SingletonManager.Get(out _saleController);

            _root = _prefabsManager.InstantiateIn<UILobbyPopupSaleWidgetHierarchy>("UIPopupSaleWidget", container.gameObject.transform);

            ButtonSet.Up(_root.bankButton, OnBankButtonClick, ButtonSetGroup.HudButtons);
            ButtonSet.Up(_root.closeButton, OnCloseClick, ButtonSetGroup.HudButtons);

            // Dispose removes this handler again.
            _saleController.OnTimerTick += Tick;

            Hide();
        }

        private void OnCloseClick()
        {
            Hide();
        }

        private void OnBankButtonClick()
        {
            Log.Info("[LobbyPopupSaleWidgetController::OnWidgetClick] bank button clicked");
            BankController.ShowBankWith(BankInappType.GOLD);
            Hide();
        }

        /// <summary>
        /// Each call replaces the loader. Show is added as a QueueManager task instead of being
        /// called directly.
        /// </summary>
        public void UpdateWidget(global::Content.SalesEntries sale, TimeSpan saleTimeLeft)
        {
            _catalogLoader = new CatalogLoader<PopupSaleWidgetCatalogItem>();

            _catalogLoader.Add(_root.popupImage.GetComponent<UIWidget>(), _root.popupImage, _catalogLoader.Check(sale.popupIcon,   sale.GetFullPopupIconPath), null, null, true);

            _root.description.text          = sale.description;
            _root.labelBankBtn.text         = UtilsLocalization.Localize("UI_Popup_Sale_Button"  );
            _root.labelClose.text           = UtilsLocalization.Localize("UI_Popup_Sale_Close"  );

            _catalogLoader.Load();

            var queueManager = SingletonManager.Get<QueueManager>();
            queueManager.AddTask(Show);
        }

        public void Dispose()
        {
            if (_saleController != null)
                _saleController.OnTimerTick -= Tick;
        }

        internal void Show() => _root.gameObject.SetActive(true);
        private void Hide() => _root.gameObject.SetActive(false);

        /// <summary>
        /// Runs on every sale timer tick, even while the popup is hidden, and a null sale hides it.
        /// Otherwise the label shows the localized timer prefix, a colon and the time left without
        /// milliseconds.
        /// </summary>
        public void Tick(global::Content.SalesEntries sale, TimeSpan saleTimeLeft)
        {
            if (sale == null)
            {
                Hide();
                return;
            }

            var s_timer = UtilsLocalization.Localize("UI_Popup_Sale_Timer");
            var time    = TimeUtils.ToStringTimeSpanWithoutMilliSecods(saleTimeLeft);

            _root.timer.text = string.Format("{0}: {1}", s_timer, time);
        }
    }
}
