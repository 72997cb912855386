/*
 * Builds and drives a lobby popup that offers a starter pack for purchase. InitUIRoot must run
 * first: it resolves the singleton services, instantiates the popup prefab inside the container,
 * wires the buy and close buttons, hides the popup and subscribes Tick to the starterpack
 * controller's timer. UpdateWidget then fills the timer, sale, old-price and buy texts and lists
 * the pack's bonus items, folding items the player already owns into one gold entry. It also
 * starts image loading and queues the popup to become visible. Tick keeps the timer label current,
 * and Dispose removes that subscription.
 */
using Content;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Content;
using EvriNex.Gui;
using EvriNex.Managers;
using EvriNex.Models;
using EvriNex.Windows;
using CraftyNetworkEngine.Broad;
using DG.Tweening;
using Game.Banking;
using Game.Gui;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ArtikulsEntries = EvriNex.Content.ArtikulsEntries;

namespace Game.Stocks
{
    public class LobbyPopupStarterpackWidgetController
    {
        /// <summary>
        /// Flattened bonus items of the current pack, produced by FillBonusItem; cleared on each
        /// InitItems.
        /// </summary>
        private readonly List<BonusItem> _items = new List<BonusItem>();
        /// <summary>
        /// Content entries for every artikul in the player's slots, refilled by FillPlayerItems and
        /// used only for ownership checks.
        /// </summary>
        private readonly List<ArtikulsEntries> playerItems = new List<ArtikulsEntries>();
        private DateTime _endTime;
        private UnityTimer _timer;
        private StarterpacksEntries _starterpack;
        private UILobbyStarterpackPopupWidgetHierarchy _root;
        /// <summary>
        /// Replaced on each UpdateWidget; the popup image and every item icon are added to it
        /// before the single Load call.
        /// </summary>
        private CatalogLoader<StarterpackCatalogItem> _catalogLoader;
        private UIPopupBonusItemController _bonusItemController;
        private UIWidget _container;

        private PrefabsManager _prefabsManager;
        private IAPController _iapController;
        private HttpSessionOnline _sessionOnline;
        private TimeManager _timeManager;
        private StarterpackController _starterpackController;

        // Init

        public void InitUIRoot(UIWidget container)
        {
            Log.Info("LobbyPopupStarterpackWidget -> InitUIRoot");
            _container = container;
            // These services are used by every later method, so UpdateWidget and the click
            // handlers assume InitUIRoot has already run.
            SingletonManager.Get(out _prefabsManager);
            SingletonManager.Get(out _iapController);
            SingletonManager.Get(out _sessionOnline);
            SingletonManager.Get(out _timeManager);
            SingletonManager.Get(out _starterpackController);
            _bonusItemController = new UIPopupBonusItemController();
            _root = _prefabsManager.InstantiateIn<UILobbyStarterpackPopupWidgetHierarchy>("UIPopupStarterpackWidget", container.gameObject.transform);
            ButtonSet.Up(_root.buyButton, OnBuyButtonClick, ButtonSetGroup.HudButtons, true, false);
            ButtonSet.Up(_root.closeButton, OnCloseClick, ButtonSetGroup.HudButtons, true, false);
            // The popup starts hidden and becomes visible only through the task queued in
            // UpdateWidget.
            Hide();
            _starterpackController.OnTimerTick += Tick;
        }

        // OnClick

        private void OnCloseClick()
        {
            Hide();
            // Only closing reports the popup as shown; buying just hides it.
            _starterpackController.ReportShowed();
        }

        private void OnBuyButtonClick()
        {
            Log.Info("[LobbyPopupStarterpackWidget::OnWidgetClick] bank button clicked");
            // Relies on _starterpack having been assigned by UpdateWidget.
            _iapController.TryPurchase(_starterpack.inapp);
            Hide();
        }

        // Update

        public void UpdateWidget(StarterpacksEntries starterpack, TimeSpan timeLeft)
        {
            // Without an initialized IAP controller, nothing is filled in: the popup stays hidden,
            // is reported as shown, and no show time is sent.
            if (!_iapController.IsInitialized())
            {
                Log.Error("[LobbyPopupStarterpackWidget::UpdateWidget] iapController not IsInitialized");
                _root.gameObject.SetActive(false);

                _starterpackController.ReportShowed();

                return;
            }

            _starterpack = starterpack;

            _catalogLoader = new CatalogLoader<StarterpackCatalogItem>();
            // The popup image is queued first; InitItems then adds item icons to the same loader,
            // and all of them load at the Load call below.
            _catalogLoader.Add(_root.popupImage.GetComponent<UIWidget>(), _root.popupImage, _catalogLoader.Check(starterpack.icon, () => starterpack.GetFullPopupImagePath()));

            SetTimerText(timeLeft);
            SetSaleText();
            SetOldPrice();
            SetBuyButtonText();
            InitItems();

            _root.packDescription.text = _starterpack.pack_description;
            _root.closeLabel.text = "UI_Popup_Sale_Close".Localize();

            _catalogLoader.Load();
            _sessionOnline.SendStarterpackShowTime(_starterpack.id);

            var qm = SingletonManager.Get<QueueManager>();
            // Activation is deferred through the QueueManager rather than done immediately, while
            // texts and images are set now.
            qm.AddTask(() =>
            {
                _root.gameObject.SetActive(true);
            });
        }

        /// <summary>
        /// Walks every slot of every slot group and keeps the content entry of each artikul known
        /// to the content map; unknown artikuls are skipped and duplicates are kept.
        /// </summary>
        private void FillPlayerItems()
        {
            playerItems.Clear();
            var slotMan = SingletonManager.Get<SlotManager>();
            foreach(var kep in slotMan.slots)
            {
                foreach(var slot in kep.Value)
                {
                    ArtikulsEntries item = null;
                    if (GameEngineContentMap.Artikuls.TryGetValue(slot.artikul, out item))
                    {
                        playerItems.Add(item);
                    }
                }
            }
        }

        private void InitItems()
        {
            FillPlayerItems();

            _items.Clear();
            // Clears the widgets of a previous update from the grid under the first child of the
            // item list container.
            foreach (Transform child in _root.itemListContainer.transform.GetChild(0))
                UnityEngine.Object.Destroy(child.gameObject);

            // Top-level entries are chosen by the pack's bonus_id; FillBonusItem expands nested
            // bonuses into _items.
            var bonusItems = GameEngineContentMap.BonusItems.Values.Where(data => data.bonus_id == _starterpack.bonus_id).ToList();
            foreach (var data in bonusItems)
                FillBonusItem(data);


            int goldCount = 0;
            BonusItem goldItem = null;

            // A real-money entry is held back and not shown directly, and if there are several,
            // the last one wins. An owned item adds its gold value instead of getting a widget.
            // Every other item gets its own widget.
            foreach (var bonusItem in _items)
            {
                if (bonusItem.bonusItemType == BonusItemType.MoneyReal)
                {
                    goldItem = bonusItem;
                    continue;
                }

                if (IsPlayerHasItem(bonusItem))
                {
                    goldCount += BonusToGold(bonusItem);
                    continue;
                }

                var uIBonusItemWidget = _prefabsManager.InstantiateIn<UIBonusItemWidget>("UIBonusItem", _root.itemListContainer.gameObject.transform.GetChild(0));
                uIBonusItemWidget.InitWidget(bonusItem, BonusItemClicked);

                var url = GetUrl(bonusItem);
                _catalogLoader.Add(uIBonusItemWidget.image.GetComponent<UIWidget>(), uIBonusItemWidget.image, url);
            }

            // If owned items produced gold but the pack has no gold entry, one is built from the
            // first content entry whose type_id is "MONEY", with a count of 0. For example, owned
            // items worth 100 and 50 give a gold widget showing 150. A pack gold entry of 200
            // would show 350 instead.
            if (goldCount > 0 && goldItem == null)
            {
                var data = GameEngineContentMap.BonusItems.Where(x => x.Value.type_id == "MONEY").FirstOrDefault().Value;
                goldItem = new BonusItem(data);
                goldItem.description = "UI_Gold_Description".Localize();
                goldItem.count = 0;
            }
            if (goldItem != null)
                CreateGoldBonus(goldCount, goldItem);

            // Enabling the grid lays out the newly created widgets.
            _root.itemListContainer.transform.GetChild(0).GetComponent<UIGrid>().enabled = true;
        }

        private void CreateGoldBonus(int goldCount, BonusItem goldItem)
        {
            // Mutates the passed item, so its count becomes its own amount plus the converted
            // gold.
            goldItem.count += goldCount;

            var uIBonusItemWidget = _prefabsManager.InstantiateIn<UIBonusItemWidget>("UIBonusItem", _root.itemListContainer.gameObject.transform.GetChild(0));
            uIBonusItemWidget.InitWidget(goldItem, BonusItemClicked);

            var url = GetUrl(goldItem);
            _catalogLoader.Add(uIBonusItemWidget.image.GetComponent<UIWidget>(), uIBonusItemWidget.image, url);
        }

        private void BonusItemClicked(BonusItem bonusItem)
        {
            // Opens the detail popup for the clicked item in the same container.
            _bonusItemController.Init(bonusItem, _container);
        }

        /// <summary>
        /// Owned items are valued by their shop item: money_type 1 returns money_cnt unchanged, and
        /// any other type is divided by 12 with integer division, so 100 becomes 8. An entry with
        /// no shop item that is also a skin is worth 500, and anything else is worth 0.
        /// </summary>
        private int BonusToGold(BonusItem bonusItem)
        {
            var pricePerGold = 500;
            var silverToGold = 12;
            var goldCount = 0;

            if(GameEngineContentMap.Artikuls.TryGetValue(bonusItem.artikulId, out ArtikulsEntries artikulsEntries))
            {
                var shopItem = artikulsEntries.shopItem;
                if(shopItem != null)
                {
                    if(shopItem.money_type == 1)
                    {
                        return shopItem.money_cnt;
                    }
                    return shopItem.money_cnt / silverToGold;
                }
                if (GameEngineContentMap.Skins.TryGetValue(bonusItem.artikulId, out SkinsEntries skinsEntries))
                {
                    return pricePerGold;
                }
            }
            else
            {
                if(GameEngineContentMap.Skins.TryGetValue(bonusItem.artikulId, out SkinsEntries skinsEntries))
                {
                    return pricePerGold;
                }
            }
            return goldCount;
        }

        private bool IsPlayerHasItem(BonusItem bonusItem)
        {
            // Skin-type bonuses skip this branch even if an artikul with the same id exists.
            if (GameEngineContentMap.Artikuls.TryGetValue(bonusItem.artikulId, out ArtikulsEntries artikulData) && bonusItem.bonusItemType != BonusItemType.Skin)
            {
                // Items in the grenade, block and aid kit slot types count as consumables.
                bool isConsumable = artikulData.artikul_slot_type == (int)ArtikulSlotType.GRENADE || artikulData.artikul_slot_type == (int)ArtikulSlotType.BLOCK_1
                || artikulData.artikul_slot_type == (int)ArtikulSlotType.BLOCK_2 || artikulData.artikul_slot_type == (int)ArtikulSlotType.BLOCK_3
                || artikulData.artikul_slot_type == (int)ArtikulSlotType.AID_KIT;
                bool hasAnyGradeItem = true;
                if (!isConsumable)
                {
                    hasAnyGradeItem = IsPlayerHasAnyGradeItem(artikulData);
                }
                // Consumables are never reported as owned. Other artikuls count as owned when any
                // grade from their upgrade list is in the player's slots.
                return hasAnyGradeItem && !isConsumable;
            } else if (bonusItem.bonusItemType == BonusItemType.Skin && GameEngineContentMap.Skins.TryGetValue(bonusItem.artikulId, out SkinsEntries skinsEntries))
            {
                // A skin counts as owned only when the skins manager is available, lists the skin
                // and marks it bought; otherwise the result is false.
                if (SingletonManager.TryGet(out PlayerSkinsManager pSM))
                {
                    var skinView = pSM.Skins.Where(data => data.skinData.id == bonusItem.artikulId).FirstOrDefault();
                    if (skinView == null)
                        return false;
                    return skinView.isBought;
                }

            }

            return false;
        }

        private bool IsPlayerHasAnyGradeItem(ArtikulsEntries artikulData)
        {
            // This is null when the artikul has no shop item, and in that case the item is treated
            // as not owned.
            var gradeList = artikulData.shopItem?.GetFullUpgradeList();

            if (gradeList == null)
            {
                Log.Error("[LobbyPopupStarterpackWidgetController::IsPlayerHasAnyGradeItem] item not consumable, but doesn't have any grade");
                return false;
            }

            foreach (var gradeItem in gradeList)
            {
                if (playerItems.Contains(gradeItem.artikul))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Nested bonuses are expanded recursively into their own entries. Every entry with the
        /// referenced bonus_id is expanded. Types not listed are dropped.
        /// </summary>
        private void FillBonusItem(BonusItemsEntries bonusItemData)
        {
            var bonusItem = new BonusItem(bonusItemData);
            var type = bonusItem.bonusItemType;
            switch (type)
            {
                case BonusItemType.Artikul:
                case BonusItemType.MoneyReal:
                case BonusItemType.MoneyGame:
                case BonusItemType.Skin:
                    _items.Add(bonusItem);
                    break;
                // For a nested bonus, its artikulId serves as the bonus_id of the child entries to
                // expand.
                case BonusItemType.Bonus:
                    foreach (var bonusItemsEntrie in GameEngineContentMap.BonusItems.Values.Where(data => data.bonus_id == bonusItem.artikulId).ToList())
                        FillBonusItem(bonusItemsEntrie);
                    break;
            }
        }

        /// <summary>
        /// Resolves each item's image through the loader's Check. Artikuls use their large icon and
        /// skins use their preview picture. Game money uses the icon of the inapp entry with id 26,
        /// and real money uses the icon of the gold inapp. The result stays empty when no entry
        /// matches or for other types.
        /// </summary>
        private string GetUrl(BonusItem bonusItem)
        {
            var url = string.Empty;
            var type = bonusItem.bonusItemType;
            switch (type)
            {
                case BonusItemType.Artikul:
                        GameEngineContentMap.Artikuls.TryGetValue(bonusItem.artikulId, out var artikul);
                    url = _catalogLoader.Check(artikul.large_icon, () => artikul.GetFullLargeIconPath());
                    break;
                case BonusItemType.Skin:
                    GameEngineContentMap.Skins.TryGetValue(bonusItem.artikulId, out var skin);
                    url = _catalogLoader.Check(skin.preview_picture, () => skin.GetFullPreviewPicturePath());
                    break;
                case BonusItemType.MoneyGame:
                    var inappEntrie = ContentMap.Inapps.Values.FirstOrDefault(x => x.id == 26);
                    if (inappEntrie != null)
                        url = _catalogLoader.Check(inappEntrie.icon, () => inappEntrie.GetFullIconPath());
                    break;
                case BonusItemType.MoneyReal:
                    var goldInapp = ContentMap.Inapps.Values.FirstOrDefault(x => x.inapp == "com.mine.shooting.gold3");
                    if (goldInapp != null)
                        url = _catalogLoader.Check(goldInapp.icon, () => goldInapp.GetFullIconPath());
                    break;
            }

            return url;
        }

        // UI

        private void Hide()
        {
            Log.Info("LobbyPopupStarterpackWidget -> Hide");
            _root.gameObject.SetActive(false);
        }

        private void Tick(StarterpacksEntries starterpack, TimeSpan timeLeft)
        {
            // When the controller reports no pack, the popup is hidden directly; otherwise only
            // the timer text changes.
            if (starterpack == null)
            {
                _root.gameObject.SetActive(false);
                return;
            }

            SetTimerText(timeLeft);
        }

        private void SetTimerText(TimeSpan timeLeft)
        {
            var title = "UI_Popup_Starterpack_Timer".Localize();
            var sale = timeLeft.ToStringTimeSpanWithoutMilliSecods();
            // Produces "localized title: remaining time".
            _root.timer.text = string.Format("{0}: {1}", title, sale);
        }

        private void SetSaleText()
        {
            _root.saleTitle.text = "UI_Popup_Starterpack_Title".Localize();
            _root.salePercentLabel.text = _starterpack.sale_description;
        }

        /// <summary>
        /// Rebuilds the pre-discount price from the sale price and price_percent. The store price
        /// and currency replace the content price when the store controller exists; otherwise the
        /// currency stays empty.
        /// </summary>
        private void SetOldPrice()
        {
            string oldPrice = "UI_Popup_Starterpack_Old_Price".Localize();
            decimal inappPrice = (decimal)_starterpack.InappEntry.price;
            string inapp = _starterpack.inapp;
            string currency = string.Empty;

            Log.Info($"[LobbyPopupStarterpackWidgetController::SetOldPrice] Inapp: {inapp};");

            if (IAPController._storeController != null)
            {
                inappPrice = IAPController.GetInappPrice(inapp);
                currency = IAPController.GetInappCurrencyString(inapp);
            }
            else
            {
                Log.Warning("[LobbyPopupStarterpackWidget::SetOldPrice] Store controller is null");
            }

            decimal discountRate = 1.0M - (Decimal)_starterpack.price_percent / 100.0M;
            // Dividing by the remaining fraction restores the full price. For example, 4.99 at 50
            // percent gives a rate of 2, so 9.98 rounds to 10.
            discountRate = 1.0M / discountRate;
            inappPrice *= discountRate;
            inappPrice = Math.Round(inappPrice);
            _root.oldPriceLabel.text = $"{oldPrice}: {inappPrice} {currency}";
        }

        private void SetBuyButtonText()
        {
            Log.Info("LobbyPopupStarterpackWidget -> SetBuyButtonText");
            string buyFor = "UI_Popup_Starterpack_Buy_For".Localize();
            string price = _starterpack.InappEntry.price.ToString();
            string inapp = _starterpack.inapp;

            // The store's formatted price string is preferred; otherwise the raw content price is
            // shown.
            if (IAPController._storeController != null)
            {
                price = IAPController.GetInappPriceString(inapp);
            }
            else
            {
                Log.Warning("[LobbyPopupStarterpackWidget::SetBuyButtonText] Store controller is null");
                price = price.ToString();
            }

            _root.buyButtonLabel.text = $"{buyFor}: {price}";
        }


        /// <summary>
        /// Only unsubscribes from timer ticks; the instantiated popup object is left in place.
        /// </summary>
        public void Dispose()
        {
            if(_starterpackController != null)
            {
                _starterpackController.OnTimerTick -= Tick;
            }
        }
    }
}
