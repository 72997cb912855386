/*
 * Builds the basic HUD. It adds a menu button to the top-right container, and that button is shown
 * in the Default HUD state. It also creates the popup message box in the center message container.
 * A click on the button raises MenuButtonClicked, and SetDescription writes text into the shared
 * top-center label.
 */
using System;
using UnityEngine;

namespace EvriNex.Gui
{
	public class BasicHud : HeadUpDisplay
	{
		private UIButton menuButton_;

		public BasicHud()
		{
			menuButton_ = prefabsManager.InstantiateNGUIIn<UIButton>("UIMenuButton", nguiManager.UiRoot.TopRightContainer.gameObject);
			hudStateSwitcher.Register(HudState.Default, menuButton_);

			ButtonSet.Up(menuButton_, HandleMenuClick, ButtonSetGroup.Hud);

			// The popup is stored on nguiManager, so other code reaches it through that manager
			// and not through this HUD.
			nguiManager.uiPopUp = prefabsManager.InstantiateNGUIIn<UIPopupMessageBox>("UIPopUpMessageBox", nguiManager.UiRoot.CenterMessageContainer.gameObject);
		}

		public event EventHandler<EventArgs> MenuButtonClicked;

		public void SetDescription(string text)
		{
			nguiManager.UiRoot.TopCenterLabel.text = text;
		}

		void HandleMenuClick()
		{
			// Handlers are optional: with no subscriber a click does nothing.
			if(MenuButtonClicked != null) { MenuButtonClicked(this, new EventArgs()); }
		}

		public override void Dispose()
		{
	
		}
	}
}
