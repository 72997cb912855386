/*
 * Drives one shop action button whose type decides both what it shows and what a click does. Setup
 * stores the item and its owner's callbacks and must run before the object is enabled, because
 * OnEnable fills the labels and currency icon from that item. A click dispatches to the matching
 * callback, choosing the skin or regular-item handler by isSkin. A static flag shared by all
 * buttons blocks further clicks until a timer clears it, so rapid taps across buttons start only
 * one action.
 */
using System;
using SolleTo.Utils;
using EvriNex.Content;
using EvriNex.Sounds;
using UnityEngine;

namespace Game.Gui
{
    public class ShopHudButton : MonoBehaviour
    {
        public ShopHudButton.Type type;
        public UILabel label1;
        public UILabel label2;
        public UISprite icon;
        public Transform _expStarsAnimation;

        private ShopItemData _shopItem;
        private Action<ShopItemsEntries> _onBuy;
        private Func<ShopItemsEntries, bool> _onUpgrade;
        private Action<int> _onEquip;
        private Action<int> _onBuySkin;
        private Action<int> _onEquipSkin;
        private Action<int> _onToUpgrade;
        /// <summary>
        /// Static, so a click on any ShopHudButton locks every one of them, not just this one.
        /// </summary>
        private static bool _isActionInProcess;

        /// <summary>
        /// Parent that the upgrade star animation is moved to before the upgrade runs.
        /// </summary>
        private Transform _root;

        public void Setup(Transform root, ShopItemData shopItem,
            Action<ShopItemsEntries> onBuy,
            Func<ShopItemsEntries, bool>
                onUpgrade,
            Action<int> onEquip,
            Action<int> onBuySkin,
            Action<int> onEquipSkin,
            Action<int> onToUpgrade)
        {
            _shopItem = shopItem;
            _onBuy = onBuy;
            _onUpgrade = onUpgrade;
            _onEquip = onEquip;
            _onBuySkin = onBuySkin;
            _onEquipSkin = onEquipSkin;
            _onToUpgrade = onToUpgrade;
            _root = root;
        }

        private void OnEnable()
        {
            Init();
        }

        private void Init()
        {
            // Holds the currency type; it shadows the field named type, which the switch reads
            // through this.
            var type = 1;
            switch (this.type)
            {
                case Type.Buy:
                    // Skins show no count; items show x and the count only above 1, e.g.
                    // entity_cnt 3 gives x3, while 1 or 0 gives an empty label.
                    this.label1.text = _shopItem.isSkin
                        ? string.Empty
                        : _shopItem.shopData.entity_cnt <= 1
                            ? string.Empty
                            : string.Format("x{0}", (object)_shopItem.shopData.entity_cnt);
                    this.label2.text = !_shopItem.isSkin
                        ? _shopItem.shopData.money_cnt.ToString()
                        : _shopItem.skinData.money_cnt.ToString();
                    type = !_shopItem.isSkin ? _shopItem.shopData.money_type : _shopItem.skinData.money_type;
                    // Currency type 2 picks icon_money_1; any other value, including the default
                    // 1, picks icon_money_2.
                    this.icon.spriteName = type != 2 ? "icon_money_2" : "icon_money_1";
                    break;
                case Type.Upgrade:
                    this.label1.text = "ui.shop.upgrade".Localize();
                    this.label2.text = !_shopItem.isSkin
                        ? _shopItem.shopData.money_cnt.ToString()
                        : _shopItem.skinData.money_cnt.ToString();
                    type = !_shopItem.isSkin ? _shopItem.shopData.money_type : _shopItem.skinData.money_type;
                    this.icon.spriteName = type != 2 ? "icon_money_2" : "icon_money_1";
                    break;
                // Only label1 changes for this and the next three types; label2 and the icon keep
                // whatever the prefab holds.
                case Type.ToUpgrade:
                    this.label1.text = "ui.shop.upgrade".Localize();
                    break;
                case Type.Equip:
                    this.label1.text = "ui.shop.equip".Localize();
                    break;
                case Type.ChestOut:
                    this.label1.text = "ui.shop.chest_out".Localize();
                    break;
                case Type.Upgraded:
                    this.label1.text = "ui.shop.upgraded".Localize();
                    break;
                case Type.LeagueLock:
                    label1.text = "ui.shop.league_lock".Localize();
                    // Shows the artikul's min_level as the required level.
                    this.label2.text = _shopItem.shopData.artikul.min_level.ToString();
                    break;
                case Type.UpgradeLock:
                    this.label1.text = "ui.shop.upgrade".Localize();
                    this.label2.text = !_shopItem.isSkin
                        ? _shopItem.shopData.money_cnt.ToString()
                        : _shopItem.skinData.money_cnt.ToString();
                    type = !_shopItem.isSkin ? _shopItem.shopData.money_type : _shopItem.skinData.money_type;
                    // Same currency rule as Buy, but with the money_icon sprite names.
                    this.icon.spriteName = type != 2 ? "money_icon_2" : "money_icon_0";
                    break;
            }
        }

        public void OnClickHandler()
        {
            // A click while the shared lock is set is dropped.
            if (_isActionInProcess)
            {
                return;
            }

            _isActionInProcess = true;
            switch (type)
            {
                case Type.Buy:
                {
                    if (_shopItem.isSkin)
                    {
                        _onBuySkin(_shopItem.skinData.id);
                    }
                    else
                    {
                        _onBuy(_shopItem.shopData);
                    }

                    break;
                }
                case Type.Upgrade:
                {
                    // While this flag is set the click is ignored, and the lock is released right
                    // away because no timer will be started.
                    if (ShopHudProject.BackFromUpgradeProcessing)
                    {
                        _isActionInProcess = false;
                        return;
                    }

                    // The star animation is reparented before the upgrade callback runs, and
                    // destroyed if the callback returns false, so a failed upgrade leaves no stars
                    // behind.
                    OnPostUpgrade();
                    // The callback receives the item's downgrade entry, not shopData itself.
                    var upgraded = _onUpgrade(_shopItem.shopData.downgrade);
                    if (!upgraded && _expStarsAnimation != null)
                    {
                        Destroy(_expStarsAnimation.gameObject);
                    }

                    break;
                }
                case Type.ToUpgrade:
                    _onToUpgrade(_shopItem.shopData.artikulId);
                    SingletonManager.Get<SoundManagerBridge>().SoundClick();
                    break;
                case Type.Equip:
                {
                    if (_shopItem.isSkin)
                    {
                        _onEquipSkin(_shopItem.skinData.id);
                    }
                    else
                    {
                        _onEquip(_shopItem.shopData.artikulId);
                    }

                    break;
                }
                // These types do nothing on click but still set the lock and start the timer.
                case Type.ChestOut:
                    break;
                case Type.Upgraded:
                    break;
                case Type.LeagueLock:
                    break;
                case Type.UpgradeLock:
                    break;
            }
            
            // Every path except the early Upgrade return ends here; the flag clears when the
            // timer's Completeted fires.
            var timer = new UnityTimer(1, false, false);
            timer.Completeted += () => _isActionInProcess = false;
            timer.Start();
        }

        private void OnPostUpgrade()
        {
            // Without an animation or a root there is nothing to move.
            if (_expStarsAnimation == null || _root == null)
            {
                return;
            }
            
            _expStarsAnimation.SetParent(_root);
        }

        public enum Type
        {
            Buy,
            Upgrade,
            Equip,
            ChestOut,
            Upgraded,
            LeagueLock,
            ToUpgrade,
            UpgradeLock
        }
    }
}
