/*
 * Builds a pop-up that lists the rewards a bonus can yield, each with its displayed chance. Show
 * takes a bonus id and flattens its content entries into _sourceBonusItems, expanding nested
 * bonuses recursively. It then reorders them into _bonusItems by category and slot, and rebuilds
 * the grid from a hidden template row. These three steps must run in that order, since each reads
 * the list the previous one filled. Hide only deactivates the root, so the built rows stay until
 * the next Show clears them.
 */
using EvriNex.Content;
using SolleTo.Infrastructure;
using EvriNex.Infrastructure;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game.Gui
{
    public class GotchaInfoWindow
    {
        /// <summary>
        /// Instantiated once in the constructor under the given container; every later call works
        /// through its child widgets.
        /// </summary>
        private UIGotchaInfoWindowHierarchy _root;
        private PrefabsManagerNGUI _prefabsManager;

        /// <summary>
        /// Display order built by SortItems; cleared and refilled on every Show.
        /// </summary>
        private List<BonusItem> _bonusItems = new List<BonusItem>();
        /// <summary>
        /// Flattened rewards in content-map order, filled by FillBonus before sorting.
        /// </summary>
        private List<BonusItem> _sourceBonusItems = new List<BonusItem>();

        public GotchaInfoWindow(UIWidget container)
        {
            SingletonManager.Get(out _prefabsManager);
            _root = _prefabsManager.InstantiateNGUIIn<UIGotchaInfoWindowHierarchy>("UIGotchaInfoWindow", container.gameObject);
            // The template row stays inactive; FillGrid clones it and activates each clone.
            _root.template.gameObject.SetActive(false);

            ButtonSet.Up(_root.close, Hide, ButtonSetGroup.HudButtons, true);

            // The window starts hidden until Show is called.
            Hide();
        }

        public void Show(int bonusId)
        {
            _root.gameObject.SetActive(true);
            ResetScroll();

            FillBonus(bonusId);
            SortItems();
            FillGrid();
        }

        public void Hide()
        {
            _root.gameObject.SetActive(false);
        }

        private void ResetScroll()
        {
            // Restriction is off while SpringPanel moves the scroll view back to the origin, and
            // it is turned on again through UnityEvent.OnNextUpdate, so a reopened list starts at
            // the top.
            _root.scroll.restrictWithinPanel = false;
            SpringPanel.Begin(_root.scroll.gameObject, Vector3.zero, 30.0f);

            UnityEvent.OnNextUpdate(() => _root.scroll.restrictWithinPanel = true);
        }

        // Filling

        private void FillBonus(int bonusId)
        {
            _sourceBonusItems.Clear();

            // Only entries whose bonus_id matches are read here; nested bonuses are expanded by
            // FillBonusItem.
            var bonusItems = GameEngineContentMap.BonusItems.Values.Where(data => data.bonus_id == bonusId).ToList();
            foreach (var bonusItemData in bonusItems)
            {
                FillBonusItem(bonusItemData);   
            }
        }

        private void FillBonusItem(BonusItemsEntries bonusItemData)
        {
            var bonusItem = new BonusItem(bonusItemData);
            // Rewards whose type is not listed in this switch are dropped.
            switch (bonusItem.bonusItemType)
            {
                case BonusItemType.Artikul:
                case BonusItemType.MoneyReal:
                case BonusItemType.MoneyGame:
                case BonusItemType.Skin:
                    _sourceBonusItems.Add(bonusItem);
                    break;
                case BonusItemType.Bonus:
                    // A Bonus entry is not shown itself: its artikulId is used as another bonus
                    // id, and that bonus's entries are added recursively in its place.
                    var childItems = GameEngineContentMap.BonusItems.Values.Where(data => data.bonus_id == bonusItem.artikulId).ToList();
                    foreach (var childItemData in childItems)
                    {
                        FillBonusItem(childItemData);
                    }
                    break;
            }
        }

        private void SortItems()
        {
            _bonusItems.Clear();

            // Items are split by type, and each group keeps its original order.
            var artikulItems = _sourceBonusItems.Where(item => item.bonusItemType == BonusItemType.Artikul).ToList();
            var skinItems    = _sourceBonusItems.Where(item => item.bonusItemType == BonusItemType.Skin).ToList();
            var realItems    = _sourceBonusItems.Where(item => item.bonusItemType == BonusItemType.MoneyReal).ToList();
            var gameItems    = _sourceBonusItems.Where(item => item.bonusItemType == BonusItemType.MoneyGame).ToList();

            // Final order is the weapon and gear slots from AUTOMATIC to AMULET, then skins, then
            // GRENADE through BLOCK_3, then real-money and game-money rewards. Artikuls with a
            // slot type not named here are not shown. Example: [MoneyGame, Skin, SNIPER artikul]
            // becomes [SNIPER artikul, Skin, MoneyGame].
            _bonusItems.AddRange(GetBonusItemsBySlotType(artikulItems, ArtikulSlotType.AUTOMATIC));
            _bonusItems.AddRange(GetBonusItemsBySlotType(artikulItems, ArtikulSlotType.SNIPER));
            _bonusItems.AddRange(GetBonusItemsBySlotType(artikulItems, ArtikulSlotType.SHOTGUN));
            _bonusItems.AddRange(GetBonusItemsBySlotType(artikulItems, ArtikulSlotType.ROCKET_LAUNCHER));
            _bonusItems.AddRange(GetBonusItemsBySlotType(artikulItems, ArtikulSlotType.MELEE));
            _bonusItems.AddRange(GetBonusItemsBySlotType(artikulItems, ArtikulSlotType.ARMOR));
            _bonusItems.AddRange(GetBonusItemsBySlotType(artikulItems, ArtikulSlotType.AMULET));
            _bonusItems.AddRange(skinItems);
            _bonusItems.AddRange(GetBonusItemsBySlotType(artikulItems, ArtikulSlotType.GRENADE));
            _bonusItems.AddRange(GetBonusItemsBySlotType(artikulItems, ArtikulSlotType.AID_KIT));
            _bonusItems.AddRange(GetBonusItemsBySlotType(artikulItems, ArtikulSlotType.BLOCK_1));
            _bonusItems.AddRange(GetBonusItemsBySlotType(artikulItems, ArtikulSlotType.BLOCK_2));
            _bonusItems.AddRange(GetBonusItemsBySlotType(artikulItems, ArtikulSlotType.BLOCK_3));
            _bonusItems.AddRange(realItems);
            _bonusItems.AddRange(gameItems);
        }

        private void FillGrid()
        {
            // Old rows are removed before the new ones are added.
            ClearGrid();

            foreach (var item in _bonusItems)
            {
                var child = NGUITools.AddChild(_root.grid.gameObject, _root.template.gameObject);
                var templteItem = child.GetComponent<UIGotchaInfoItem>();

                templteItem.title.text = item.title;
                // probFake is shown as stored, followed by a percent sign.
                templteItem.prob.text = string.Format("{0}%", item.probFake);
                child.SetActive(true);
                // The grid is repositioned after each added row.
                _root.grid.Reposition();
            }
        }

        private void ClearGrid()
        {
            var childs = _root.grid.GetChildList();
            foreach (var child in childs)
            {
                // Destroy only takes effect later in the frame, so the row is detached first to
                // keep it out of the Reposition calls FillGrid makes right after.
                child.parent = null;
                Object.Destroy(child.gameObject);
            }
        }

        // Helpers

        private List<BonusItem> GetBonusItemsBySlotType(List<BonusItem> sources, ArtikulSlotType slotType)
        {
            // The enum is compared as an int with the content's artikul_slot_type; the result
            // keeps the order of sources.
            var slotTypeInt = (int) slotType;
            var bonusItems = sources.Where(item =>
                                           {
                                               ArtikulsEntries artikulData;
                                               // If the id is not found, the item matches no slot
                                               // type and is left out.
                                               return GameEngineContentMap.Artikuls.TryGetValue((int)item.artikulId, out artikulData)
                                                      && artikulData.artikul_slot_type == slotTypeInt;
                                           }).ToList();
            return bonusItems;
        }
    }
}
