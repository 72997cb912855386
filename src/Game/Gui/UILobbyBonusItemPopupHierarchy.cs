/*
 * Holds the inspector-assigned parts of the bonus item popup. UIPopupBonusItemController fills
 * these labels and textures and switches the widgets and sprites on or off to match the item kind.
 */
using UnityEngine;

namespace Game.Gui
{
	public class UILobbyBonusItemPopupHierarchy : MonoBehaviour
	{
		public UILabel title;
		public UITexture weaponImage;
		public UIWidget powerContainer;
		public UILabel goldLabel;
		public UILabel power;
		public UILabel maxPower;
		public UILabel description;
		public UILabel goldDescription;
		public UIWidget oldPriceContainer;
		public UILabel oldPriceTitle;
		public UILabel oldPriceValue;
		public UILabel close;
		public UIButton closeButton;
		public ShopHudParams hudParams;
		public ShopHudAddParams skills;
		public UIWidget goldSprite;
		public UIWidget backsSprite;
	}
}
