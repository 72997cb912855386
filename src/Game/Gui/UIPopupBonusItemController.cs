/*
 * Builds and shows a popup that describes one BonusItem. Init gets the PrefabsManager,
 * instantiates the popup hierarchy into the container once, and creates a fresh catalog loader. It
 * then fills the popup through SetUp, activates it, and wires the close button to hide it. SetUp
 * first resets every optional part to a default state, then turns parts back on by item kind:
 * artifacts with damage get stats, power and a smaller image, money gets the gold text, skins get
 * the skin text, and other artikuls get their shop price. Data comes from GameEngineContentMap
 * lookups keyed by the item's artikulId cast to int.
 */
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Content;
using EvriNex.Windows;
using System.Linq;
using UnityEngine;

namespace Game.Gui
{
    public class UIPopupBonusItemController
    {
        /// <summary>
        /// These ids are compared with the artikul type_id, the artikul slot type and the shop
        /// money type. Their meaning comes from the content data.
        /// </summary>
        private const int ArtifactTypeId = 4;
        private const int AmmoSlotType = 4;
        private const int ConsumableSlotType = 5;
        private const int CreatureSlotType = 9;
        private const int GeneratorSlotType = 10;
        private const int TurretSlotType = 11;
        private const int CoinMoneyType = 2;

        /// <summary>
        /// Created on the first Init only and reused by later calls, so every Setup step must
        /// overwrite whatever the previous item left visible.
        /// </summary>
        private UILobbyBonusItemPopupHierarchy _root;
        private PrefabsManager _prefabsManager;

        /// <summary>
        /// Weapons are drawn 220 px square at local y 148. Every other item is drawn 310 px square
        /// at y 90.
        /// </summary>
        private int weaponPosY = 148;
        private int nonWeaponPosY = 90;
        private int weaponSize = 220;
        private int nonWeaponSize = 310;
        private CatalogLoader<PopupBonusItemCatalogItem> _catalogLoader;

        public void Init(BonusItem item, UIWidget container)
        {
            SingletonManager.Get(out _prefabsManager);
            // Instantiating only when _root is null keeps a second Init from creating a duplicate
            // popup in the container.
            if (_root == null)
            {
                _root = _prefabsManager.InstantiateIn<UILobbyBonusItemPopupHierarchy>("UIPopupBonusItemWidget", container.gameObject.transform);
            }

            // A new loader is created on each Init. SetImage inside SetUp needs it, so this line
            // must stay before SetUp.
            _catalogLoader = new CatalogLoader<PopupBonusItemCatalogItem>(0);

            SetUp(item);
            Show();

            // Assign a onClick action
            ButtonSet.Up(_root.closeButton, OnCloseClick, ButtonSetGroup.HudButtons, true, false);
        }

        public void SetUp(BonusItem item)
        {
            SetTitle(item);
            SetImage(item);
            ArtikulsEntries artikulData;
            // On a miss, TryGetValue leaves artikulData null, and every later use checks for that.
            GameEngineContentMap.Artikuls.TryGetValue((int) item.artikulId, out artikulData);

            // Enable / Disable components
            _root.hudParams.gameObject.SetActive(false);
            _root.skills.gameObject.SetActive(false);
            _root.oldPriceValue.gameObject.SetActive(true);
            _root.powerContainer.gameObject.SetActive(false);
            _root.goldLabel.gameObject.SetActive(false);
            _root.goldDescription.gameObject.SetActive(false);
            SetSpriteSize(false);

            // Only an Artikul bonus whose type_id is 4 and whose damage is above 0 gets the stat
            // panels, the power line and the 220 px weapon image. An artifact with 0 damage keeps
            // the plain layout.
            if (item.bonusItemType == BonusItemType.Artikul && artikulData != null && artikulData.type_id == ArtifactTypeId)
            {
                if (artikulData.damage > 0)
                {
                    _root.hudParams.gameObject.SetActive(true);
                    _root.skills.gameObject.SetActive(true);
                    _root.powerContainer.gameObject.SetActive(true);
                    _root.hudParams.Setup(artikulData, artikulData, false);
                    _root.skills.Setup(artikulData, null);
                    SetPower(artikulData);
                    SetSpriteSize(true);
                }
            }

            _root.description.text = item.description;
            // The price area is decided in order: either money type shows the gold text, a skin
            // shows the skin caption, any other known artikul shows its shop price, and anything
            // else hides the price block.
            if (item.bonusItemType == BonusItemType.MoneyGame || item.bonusItemType == BonusItemType.MoneyReal)
            {
                SetGoldUniqueText();
            }
            else
            {
                SkinsEntries skinData;
                if (GameEngineContentMap.Skins.TryGetValue((int)item.artikulId, out skinData))
                {
                    SetSkinUniqueText();
                }
                else if(artikulData != null)
                {
                    SetOldPrice(artikulData);
                }
                else
                {
                    _root.oldPriceContainer.gameObject.SetActive(false);
                }
            }

            // Runs last because it may turn goldLabel back on after the reset above.
            SetAmountText(item);

            // Localization
            _root.close.text = UtilsLocalization.Localize("UI_Popup_Sale_Close");
        }

        private void SetSkinUniqueText()
        {
            _root.oldPriceContainer.gameObject.SetActive(true);
            _root.oldPriceValue.gameObject.SetActive(false);
            _root.goldSprite.gameObject.SetActive(false);
            _root.backsSprite.gameObject.SetActive(false);
            _root.oldPriceTitle.text = UtilsLocalization.Localize("UI_Popup_Bonus_Item_Skin_Title");
        }

        private void SetAmountText(BonusItem item)
        {
            // The count is shown for MoneyReal items, or when the artikul's slot type is 4, 5, 9,
            // 10 or 11. For example, a count of 3 renders as "x3". A MoneyGame item shows a count
            // only if its artikulId also matches such an artikul.
            bool shouldShowAmount = false;
            bool isGold = item.bonusItemType == BonusItemType.MoneyReal;
            ArtikulsEntries artikul;
            if (GameEngineContentMap.Artikuls.TryGetValue((int)item.artikulId, out artikul))
            {
                shouldShowAmount = artikul.artikul_slot_type == AmmoSlotType ||
                                   artikul.artikul_slot_type == CreatureSlotType ||
                                   artikul.artikul_slot_type == GeneratorSlotType ||
                                   artikul.artikul_slot_type == TurretSlotType ||
                                   artikul.artikul_slot_type == ConsumableSlotType;
            }

            if (shouldShowAmount || isGold)
            {
                _root.goldLabel.gameObject.SetActive(true);
                _root.goldLabel.text = $"x{item.count}";
            }
        }

        private void SetGoldUniqueText()
        {
            _root.oldPriceContainer.gameObject.SetActive(false);
            _root.goldDescription.gameObject.SetActive(true);
            _root.goldDescription.text = UtilsLocalization.Localize("UI_Popup_Bonus_Item_Gold_Title");
        }

        /// <summary>
        /// The artikul's rating is what gets shown as power, prefixed by the localized word.
        /// </summary>
        private void SetPower(ArtikulsEntries artikulData)
        {
            string powerText = UtilsLocalization.Localize("ui.shop.power");
            int powerValue = artikulData.rating;

            _root.power.text = $"{powerText}: {powerValue}";
        }

        private void SetOldPrice(ArtikulsEntries artikulData)
        {
            _root.oldPriceContainer.gameObject.SetActive(true);

            _root.oldPriceTitle.text = UtilsLocalization.Localize("UI_Popup_Price_In_Shop") + ":";
            // This is a linear scan of all shop items for the first one that sells this artikul.
            // When none matches, FirstOrDefault yields a default pair whose Value is null, and the
            // price block is hidden.
            var shopItemData = GameEngineContentMap.ShopItems
                .Where(data => data.Value.artikulId == artikulData.id)
                .FirstOrDefault()
                .Value;
            if (shopItemData == null)
            {
                _root.oldPriceContainer.gameObject.SetActive(false);
                return;
            }
            _root.oldPriceValue.text = shopItemData.money_cnt.ToString();

            // A coin price shows the backs sprite. Any other money type shows the gold sprite.
            bool isCoin = shopItemData.money_type == CoinMoneyType;
            _root.goldSprite.gameObject.SetActive(!isCoin);
            _root.backsSprite.gameObject.SetActive(isCoin);
            SetMaxPower(shopItemData);
        }

        /// <summary>
        /// Skin variant of the price setup: it reads the price straight from the skin entry and
        /// sets no max power.
        /// </summary>
        private void SetOldPrice(SkinsEntries skinData)
        {
            _root.oldPriceContainer.gameObject.SetActive(true);
            
            _root.oldPriceTitle.text = UtilsLocalization.Localize("UI_Popup_Price_In_Shop") + ":";
            _root.oldPriceValue.text = skinData.money_cnt.ToString();

            bool isCoin = skinData.money_type == CoinMoneyType;
            _root.goldSprite.gameObject.SetActive(!isCoin);
            _root.backsSprite.gameObject.SetActive(isCoin);
        }

        private void SetMaxPower(ShopItemsEntries shop)
        {
            // When no upgrade is returned, maxPower keeps the text it already had.
            var max = shop.GetMaxNonHiddenUpgrade();
            if (max != null)
            {
                _root.maxPower.text = UtilsLocalization.Localize("ui.shop.word.max", max.artikul.rating);
            }
        }

        private void SetImage(BonusItem item)
        {
            string url = GetUrl(item);
            // The image's UIWidget and UITexture are queued together with the URL, and Load then
            // starts loading. An empty URL from GetUrl is passed through as is.
            _catalogLoader.Add(_root.weaponImage.GetComponent<UIWidget>(), _root.weaponImage, url);
            _catalogLoader.Load();
        }

        private void SetTitle(BonusItem item)
        {
            SkinsEntries skinData;
            // The skin title wins over the artikul title. If neither lookup finds the id, the
            // title keeps its previous text.
            if(GameEngineContentMap.Skins.TryGetValue((int)item.artikulId, out skinData))
            {
                _root.title.text = skinData.title;
            }
            else
            {
                ArtikulsEntries artikulData;
                if (GameEngineContentMap.Artikuls.TryGetValue((int)item.artikulId, out artikulData)) {
                    _root.title.text = artikulData.title;
                }
                else
                {
                    _root.oldPriceContainer.gameObject.SetActive(false);
                }
            }

            // Real money always overrides any looked-up title with the localized gold name.
            if(item.bonusItemType == BonusItemType.MoneyReal)
            {
                _root.title.text = UtilsLocalization.Localize("UI_Gold_Name");
            }
        }

        private void SetSpriteSize(bool isWeapon)
        {
            // Only y changes. The current x is kept, and width and height are set equal, so the
            // image stays square.
            var currentPos = _root.weaponImage.transform.localPosition;
            if (isWeapon)
            {
                _root.weaponImage.transform.localPosition = new Vector2(currentPos.x, weaponPosY);
                _root.weaponImage.width = weaponSize;
                _root.weaponImage.height = weaponSize;
            }
            else
            {
                _root.weaponImage.transform.localPosition = new Vector2(currentPos.x, nonWeaponPosY);
                _root.weaponImage.width = nonWeaponSize;
                _root.weaponImage.height = nonWeaponSize;
            }
        }

        private void OnCloseClick()
        {
            Hide();
        }

        private void Show()
        {
            _root.gameObject.SetActive(true);
        }

        private void Hide()
        {
            _root.gameObject.SetActive(false);
        }

        /// <summary>
        /// Picks an icon source by bonus kind and resolves it through _catalogLoader.Check. It
        /// returns an empty string when the kind is unhandled or the artikul or inapp lookup finds
        /// nothing.
        /// </summary>
        private string GetUrl(BonusItem bonusItem)
        {
            string url = string.Empty;

            switch (bonusItem.bonusItemType)
            {
                case BonusItemType.Artikul:
                    ArtikulsEntries artikul;
                    if (GameEngineContentMap.Artikuls.TryGetValue((int)bonusItem.artikulId, out artikul))
                    {
                        url = _catalogLoader.Check(artikul.large_icon, artikul.GetFullLargeIconPath);
                    }
                    break;

                case BonusItemType.Skin:
                    SkinsEntries skin;
                    GameEngineContentMap.Skins.TryGetValue((int)bonusItem.artikulId, out skin);
                    url = _catalogLoader.Check(skin.preview_picture, skin.GetFullPreviewPicturePath);
                    break;

                case BonusItemType.MoneyGame:
                    // Both money kinds use a fixed inapp entry's icon, one matched by id and one
                    // by product string.
                    var coins = global::Content.ContentMap.Inapps.Values.FirstOrDefault(x => x.id == 26);
                    if (coins != null)
                    {
                        url = _catalogLoader.Check(coins.icon, coins.GetFullIconPath);
                    }
                    break;

                case BonusItemType.MoneyReal:
                    var gems = global::Content.ContentMap.Inapps.Values.FirstOrDefault(x => x.inapp == "com.mine.shooting.gold3");
                    if (gems != null)
                    {
                        url = _catalogLoader.Check(gems.icon, gems.GetFullIconPath);
                    }
                    break;
            }

            return url;
        }
    }
}
