/*
 * Builds the row of category tabs for the selected head tab and keeps one of them highlighted.
 * Setup clears the old tabs, clones the hidden tab template once for each shop type listed for the
 * head tab, and selects one. Clicks on any tab route back through SelectTab, which highlights it
 * and raises onSelectedTab. The static maps also translate an item's slot type back to the tab
 * that lists it.
 */
using System;
using System.Collections.Generic;
using SolleTo.Infrastructure;
using UnityEngine;

namespace Game.Gui
{
    public class ShopHudTabs : MonoBehaviour
    {
        public ShopHudTab tab;
        public UIGrid grid;
        public Action<int> onSelectedTab = _ => {};

        /// <summary>
        /// Sprite name for each weapon tab type; types without an entry have no sprite here.
        /// </summary>
        public static Dictionary<int, string> icons = new Dictionary<int, string>()
        {
            {2, "shop_icon_automatic"},
            { 3, "shop_icon_sniper" },
            { 4, "shop_icon_heavy" },
            { 6, "shop_icon_pistols" },
            { 5, "shop_icon_shotguns" },
        };

        /// <summary>
        /// Maps a tab type to the slot types it lists; type 12 groups the three block slots.
        /// </summary>
        public static Dictionary<int, List<ArtikulSlotType>> maps = new Dictionary<int, List<ArtikulSlotType>>()
        {
            {2, new List<ArtikulSlotType> { ArtikulSlotType.AUTOMATIC}},
            {3, new List<ArtikulSlotType> { ArtikulSlotType.SNIPER}},
            {4, new List<ArtikulSlotType> { ArtikulSlotType.ROCKET_LAUNCHER}},
            {6, new List<ArtikulSlotType> { ArtikulSlotType.PISTOL}},
            {5, new List<ArtikulSlotType> { ArtikulSlotType.SHOTGUN}},
            {1, new List<ArtikulSlotType> { ArtikulSlotType.MELEE}},
            {9, new List<ArtikulSlotType> { ArtikulSlotType.ARMOR}},
            {11, new List<ArtikulSlotType> { ArtikulSlotType.AMULET}},
            {7, new List<ArtikulSlotType> { ArtikulSlotType.GRENADE}},
            {8, new List<ArtikulSlotType> { ArtikulSlotType.AID_KIT}},
            {12, new List<ArtikulSlotType> { ArtikulSlotType.BLOCK_1, ArtikulSlotType.BLOCK_2, ArtikulSlotType.BLOCK_3}},
        };

        private Dictionary<int, ShopHudTab> _tabs = new Dictionary<int, ShopHudTab>();

        private void Awake()
        {
            tab.gameObject.SetActive(false);
        }

        public void Setup(ShopHudHeadTabs.HeadTab headTab, int shopType)
        {
            ClearTabs();
            // The grid is re-enabled on the next update, after this call's Destroy and AddChild
            // have run.
            UnityEvent.OnNextUpdate(() => grid.enabled = true);
            if (headTab == ShopHudHeadTabs.HeadTab.Skins)
            {
                // Skins get no tabs, and listeners receive -1 instead of a type.
                onSelectedTab.Invoke(-1);
                return;
            }

            // The indexer throws if the head tab has no entry in ShopHudHeadTabs.maps.
            var types = ShopHudHeadTabs.maps[headTab];
            foreach (var type in types)
            {
                AddTab(type);
            }

            if (types.Count == 0)
            {
                return;
            }
            
            // A shopType of 0 falls back to the first listed type; a type not among the created
            // tabs makes ActiveTab's lookup throw.
            if (shopType == 0)
            {
                shopType = types[0];
            }

            SelectTab(shopType);
        }

        private void AddTab(int type)
        {
            var go = NGUITools.AddChild(grid.gameObject, tab.gameObject);
            var component = go.GetComponent<ShopHudTab>();
            component.name = $"Tab{type}";
            component.type = type;
            // Added to the template's no-op handler, so a click on the tab selects it here.
            component.onClick += SelectTab;
            go.SetActive(true);
            _tabs.Add(type, component);
        }

        private void ActiveTab(int type)
        {
            foreach (var shopHudTab in _tabs.Values)
            {
                shopHudTab.Inactive();
            }

            _tabs[type].Active();
        }

        private void SelectTab(int type)
        {
            ActiveTab(type);
            onSelectedTab.Invoke(type);
        }

        public void ClearTabs()
        {
            var childList = grid.GetChildList();
            foreach (var transform1 in childList)
            {
                // Detaching first removes the child from the grid at once, since Destroy only
                // takes effect after the current Update loop.
                transform1.parent = null;
                Destroy(transform1.gameObject);
            }

            _tabs.Clear();
        }

        public static int GetShopType(ArtikulSlotType slotType)
        {
            // The first map whose list holds the slot wins, e.g. SHOTGUN gives 5 and BLOCK_2 gives
            // 12; an unlisted slot falls back to 2.
            foreach (var map in maps)
            {
                foreach (var addShopTabType in map.Value)
                {
                    if (addShopTabType == slotType)
                    {
                        return map.Key;
                    }
                }
            }
            return 2;
        }
    }
}
