/*
 * Holds the shop items subwindow's references. These are the item grid and scroll view, the buy
 * button, and the restriction and description labels. A stats table holds field and value label
 * pairs for damage, range, speed and move speed, with a separate container for the move-speed
 * pair.
 */
using UnityEngine;

public class ShopItemsSubwindowHierarchy: MonoBehaviour {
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
