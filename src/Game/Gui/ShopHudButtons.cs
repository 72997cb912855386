/*
 * Builds the row of action buttons for one shop item by cloning template buttons into an NGUI
 * grid. SetupHandlers must run first: it stores the buy, upgrade, equip, skin and to-upgrade
 * callbacks and clears old buttons, and AddButton hands whatever callbacks are stored at that
 * moment to each new clone. SetupData or SetupUpgradeData then decides which button types to add.
 * Each added button's width is summed, the grid cell width is set from the average, and the grid
 * is enabled a frame later so it lays the new children out.
 */
using System;
using System.Collections;
using Content;
using SolleTo.Utils;
using EvriNex.Content;
using DG.Tweening;
using UnityEngine;

namespace Game.Gui
{
    public class ShopHudButtons : MonoBehaviour
    {
        public UIGrid grid;
        /// <summary>
        /// Indexed by the ShopHudButton.Type value cast to int, so the array order has to follow
        /// the enum.
        /// </summary>
        public ShopHudButton[] templates;
        
        /// <summary>
        /// Passed to every button at creation and emptied by ClearAnimationsContainers.
        /// </summary>
        public Transform expStarAnimationContainer;
        
        ShopItemData _shopItem;
        
        Action<ShopItemsEntries> _onBuy;
        Func<ShopItemsEntries, bool> _onUpgrade;
        Action<int> _onEquip;
        Action<int> _onBuySkin;
        Action<int> _onEquipSkin;
        Action<int> _onToUpgrade;
        
        /// <summary>
        /// _count and _width total the buttons added since the last SetupData or SetupUpgradeData
        /// and drive the cell width.
        /// </summary>
        int _count;
        int _width;
        
        void Awake()
        {
            for (int i = 0; i < templates.Length; i++)
            {
                // Templates stay hidden; only the clones made by AddButton are switched on.
                templates[i].gameObject.SetActive(false);
            }
        }
        
        public void ClearAnimationsContainers()
        {
            if (expStarAnimationContainer != null)
            {
                NGUITools.DestroyChildren(expStarAnimationContainer);
            }
        }
        
        public void SetupHandlers(Action<ShopItemsEntries> onBuy, Func<ShopItemsEntries, bool> onUpgrade, Action<int> onEquip, Action<int> onBuySkin,
            Action<int> onEquipSkin, Action<int> onToUpgrade)
        {
            _onBuy = onBuy;
            _onUpgrade = onUpgrade;
            _onEquip = onEquip;
            _onBuySkin = onBuySkin;
            _onEquipSkin = onEquipSkin;
            _onToUpgrade = onToUpgrade;
            
            ClearButtons();
        }
        
        /// <summary>
        /// Adds up to three buttons in this order. Buy, or LeagueLock when locked, appears when the
        /// item is not bought. Equip appears when the item is not equipped and is either bought or
        /// a weapon with amount above zero, and there is no shop data or the item is not an
        /// UPGRADE-type artikul with soft_off 0. ToUpgrade appears when bought and the next upgrade
        /// exists with hidden and soft_off both 0. An unbought, unequipped weapon with amount 3
        /// gets Buy then Equip.
        /// </summary>
        public void SetupData(ShopItemData shopItem, bool isBought, bool isEquipped, bool isLock, int amount)
        {
            _width = 0;
            _count = 0;
            _shopItem = shopItem;
            ShopItemsEntries shopData = shopItem.shopData;
            ShopItemsEntries _nextUpgrade = null;
            bool isNonStaticUpgrade = false;
            bool isWeapon = !shopItem.isSkin && shopData.artikul.type_id == (byte) ArtikulType.WEAPON;
            
            if (shopData != null)
            {
                _nextUpgrade = shopData.upgrade;
                isNonStaticUpgrade = shopData.artikul.type_id == (byte) ArtikulType.UPGRADE;
            }
            
            if (!isBought)
            {
                AddButton(isLock ? ShopHudButton.Type.LeagueLock : ShopHudButton.Type.Buy);
            }
            
            if (!isEquipped)
            {
                if (isBought || (isWeapon && amount > 0))
                {
                    if (shopData == null || (shopData != null && !isNonStaticUpgrade && shopData.soft_off == 0))
                    {
                        AddButton(ShopHudButton.Type.Equip);
                    }
                }
            }
            
            if (isBought)
            {
                if (shopData != null && _nextUpgrade != null && _nextUpgrade.hidden == 0 && _nextUpgrade.soft_off == 0)
                {
                    AddButton(ShopHudButton.Type.ToUpgrade);
                }
            }
            
            // Integer average width plus 20: buttons 200 and 240 wide give 440 / 2 + 20 = 240.
            // With no buttons this is skipped, so there is no division by zero.
            if (_count > 0)
            {
                grid.cellWidth = _width / _count + 20;
                StartCoroutine(GridReposition());
            }
        }
        
        /// <summary>
        /// Always adds exactly one button: when not bought, LeagueLock wins over UpgradeLock, which
        /// wins over Upgrade; when bought, Upgraded. The cell width is therefore that button's
        /// width plus 20.
        /// </summary>
        public void SetupUpgradeData(ShopItemData shopItem, bool isBought, bool isLockUpgrade, bool isLock)
        {
            _width = 0;
            _count = 0;
            _shopItem = shopItem;
            
            if (!isBought)
            {
                AddButton(isLock ? ShopHudButton.Type.LeagueLock :
                    isLockUpgrade ? ShopHudButton.Type.UpgradeLock : ShopHudButton.Type.Upgrade);
            }
            else
            {
                AddButton(ShopHudButton.Type.Upgraded);
            }
            
            if (_count > 0)
            {
                grid.cellWidth = _width / _count + 20;
                StartCoroutine(GridReposition());
            }
        }

        ShopHudButton AddButton(ShopHudButton.Type type)
        {
            GameObject root = NGUITools.AddChild(grid.gameObject, templates[(int) type].gameObject);
            ShopHudButton shopButton = root.GetComponent<ShopHudButton>();
            shopButton.Setup(
                expStarAnimationContainer,
                _shopItem,
                _onBuy,
                _onUpgrade,
                _onEquip,
                _onBuySkin,
                _onEquipSkin,
                _onToUpgrade
            );
            
            UIButton button = root.GetComponent<UIButton>();
            UIPlayAnimation anim = root.GetComponent<UIPlayAnimation>();
            
            if (button != null || anim != null)
            {
                // Buttons with a UIPlayAnimation, except the Upgrade type, run the handler when
                // the animation finishes; all others run it on click. EventDelegate.Set replaces
                // any delegates the template already carried.
                EventDelegate.Set(anim != null && type != ShopHudButton.Type.Upgrade ? anim.onFinished : button.onClick,
                    shopButton.OnClickHandler);
            }
            
            ++_count;
            _width += shopButton.GetComponent<UIWidget>().width;

            root.SetActive(true);

            return shopButton;
        }

        public void ClearButtons()
        {
            foreach (Transform child in grid.transform)
            {
                // Destroy takes effect at the end of the frame, so removed buttons remain under
                // the grid until then.
                Destroy(child.gameObject);
            }
        }
        
        IEnumerator GridReposition()
        {
            // Waits one frame so new children exist and destroyed ones are gone before the grid is
            // enabled to lay them out.
            yield return null;
            grid.enabled = true;
        }
    }

}
