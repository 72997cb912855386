/*
 * Holds the inspector-assigned references for the starterpack sale popup: its timer, sale texts,
 * price and button labels, image, buy and close buttons, and item list container.
 */
using UnityEngine;

namespace Game.Gui
{
	public class UILobbyStarterpackPopupWidgetHierarchy : MonoBehaviour
	{
		public UILabel timer;
		public UILabel saleTitle;
		public UILabel salePercentLabel;
		public UILabel packDescription;
		public UILabel oldPriceLabel;
		public UILabel buyButtonLabel;
		public UILabel closeLabel;
		public UITexture popupImage;
		public UIButton buyButton;
		public UIButton closeButton;
		public UIWidget itemListContainer;
	}
}
