/*
 * Component whose public fields hold references to the lobby sale popup's image, timer, buttons
 * and labels.
 */
using UnityEngine;

namespace Game.Gui
{
	public class UILobbyPopupSaleWidgetHierarchy : MonoBehaviour
	{
		public UITexture popupImage;
		public UILabel timer;
		public UIButton bankButton;
		public UILabel labelBankBtn;
		public UIButton closeButton;
		public UILabel description;
		public UILabel labelClose;
	}
}
