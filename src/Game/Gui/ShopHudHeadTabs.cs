/*
 * Manages the row of head tabs. On Awake it gives each tab the shared sub-tab strip and its click
 * handler. Activating a tab first deactivates every tab, then activates the chosen one. The static
 * maps table links each head tab to shop type numbers, which SelectTab uses to pick a tab from an
 * item slot type.
 */
namespace Game.Gui {
	using System.Collections.Generic;
	using UnityEngine;
	using SolleTo.Infrastructure;

	public class ShopHudHeadTabs : MonoBehaviour {
		public enum HeadTab {
			Weapons,
			Armors,
			Consumables,
			Skins,
		}

		public static Dictionary<HeadTab, List<int>> maps = new Dictionary<HeadTab, List<int>> {
			{ HeadTab.Weapons, 	new List<int> { 2, 3, 4, 6, 5, 1 } },
			{ HeadTab.Armors, 	new List<int> { 9, 11 }},
			{ HeadTab.Consumables, 	new List<int> { 8, 7, 12 }},
			{ HeadTab.Skins, 	new List<int> { }},
		};
		
		public ShopHudHeadTab[] headTabs;
		public ShopHudTabs tabs;

		void Awake() {
			Init();
		}

		private void Init()
		{
			foreach (var headTab in headTabs) {
				headTab.tabs = tabs;
				headTab.onClick = OnClickHeadTab;
			}
		}

		private void OnClickHeadTab(HeadTab headTab)
		{
			ActiveTab(headTab);
		}

		private void ActiveTab(HeadTab headTab, int shopType = 0)
		{
			foreach (var tab in headTabs)
			{
				tab.Inactive();
			}
			
			// The array is indexed by enum value, so headTabs must be ordered like HeadTab:
			// Weapons at 0, Armors at 1, and so on.
			headTabs[(int)headTab].Active(shopType);
		}

		public void SelectTab(ArtikulSlotType slotType, int shopType = 0)
		{
			if (slotType == ArtikulSlotType.SKIN)
			{
				ActiveTab(HeadTab.Skins, shopType);
			}
			else
			{
				// A shopType of 0 means none was given, so it is derived from the slot type.
				if (shopType == 0)
				{
					shopType = ShopHudTabs.GetShopType(slotType);	
				}
				
				var headTab = GetHeadTab(shopType);
			
				ActiveTab(headTab, shopType);	
			}
		}

		public static HeadTab GetHeadTab(int shopType)
		{
			foreach (var keyPair in maps)
			{
				foreach (var value in keyPair.Value)
				{
					if (value == shopType)
						return keyPair.Key;
				}
			}
			
			// Unmatched shop types fall back to Weapons, and Skins can never be returned here
			// because its list is empty; e.g. 9 gives Armors and 10 gives Weapons.
			return HeadTab.Weapons;
		}
	}	
}
