/*
 * A single top-level shop tab. Clicks are ignored while it is the active tab and are otherwise
 * forwarded through onClick. Active and Inactive swap the icon's gradient colors, and Active also
 * sets up the shared sub-tab strip for this tab.
 */
namespace Game.Gui {
	using System;
	using UnityEngine;

	public class ShopHudHeadTab : MonoBehaviour {
		public ShopHudHeadTabs.HeadTab headTab;
		public UISprite icon;
		[HideInInspector]
		public ShopHudTabs tabs;

		/// <summary>
		/// An empty default lets OnClick run before the owning tab row assigns its handler.
		/// </summary>
		public Action<ShopHudHeadTabs.HeadTab> onClick = delegate (ShopHudHeadTabs.HeadTab tab) {};

		private bool _active;
		
		public void OnClick()
		{
			if (_active) 
				return;
			
			onClick(headTab);
		}

		public void Active(int shopType)
		{
			_active = true;
			icon.gradientTop = NGUIMath.HexToColor(0xFFFF31FF);
			icon.gradientBottom = NGUIMath.HexToColor(0xFFD103FF);

			tabs.Setup(headTab, shopType);
		}
		
		public void Inactive()
		{
			_active = false;
			icon.gradientTop = NGUIMath.HexToColor(0x7A93A3FF);
			icon.gradientBottom = NGUIMath.HexToColor(0x607D8FFF);
		}
	}
}
