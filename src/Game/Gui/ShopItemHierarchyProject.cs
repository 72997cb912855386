/*
 * Declares inspector reference holders for a shop. Each item button holds price, name, new-tag,
 * icon, preview, background, selection and lock widgets. The subwindow holds the item grid, scroll
 * view, buy button, restriction and description labels, a stats table and a moving sprite.
 */
using UnityEngine;
using UI.Hierarchy;

namespace Game.Gui {
	public class ShopItemHierarchyProject : ScrollButtonBaseHierarchy {
		public UIButton button;
		public UILabel price;
		public UILabel itemName;
		public UILabel newLabel;
		public UITexture icon;
		public UITexture preview;
		public UISprite backgroundSprite;
		public UIToggle selectionToggle;
		public UISprite lockSprite;
	}

	public class ShopItemsSubwindowHierarchyProject : MonoBehaviour {
		public UIGrid ContentsGrid;
		public UIScrollView ScrollView;
		public UIButton BuyButton;
		public UILabel BuyButtonLabel;
		public UILabel RestrictedLabel;
		public UILabel MainRestrictedLabel;
		public UILabel MainDescriptionLabel;
		public UILabel SideDescriptionLabel;

		public UIWidget MainDescriptionWidget;
		public UIWidget WeaponDescriptionWidget;

		/// <summary>
		/// Damage, range, speed and move speed each have a field label and a value label. Move
		/// speed also has its own container widget.
		/// </summary>
		public UILabel DamageFieldLabel;
		public UILabel DamageValueLabel;
		public UILabel RangeFieldLabel;
		public UILabel RangeValueLabel;
		public UILabel SpeedFieldLabel;
		public UILabel SpeedValueLabel;
		public UILabel MoveSpeedFieldLabel;
		public UILabel MoveSpeedValueLabel;
		public UIWidget MoveSpeedContainer;

		public UITable StatsTable;

		public UI2DSprite MovingSprite;
	}
}
