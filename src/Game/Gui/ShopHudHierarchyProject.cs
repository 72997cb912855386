/*
 * Plain holder of inspector-assigned references to the shop screen's parts: money and back
 * widgets, the upgrade title block, the scrolling item grid with its centering and spring helpers,
 * the tab row, buttons, parameter panels and descriptions. It contains no logic.
 */
namespace Game.Gui  {
	using UnityEngine;

	public class ShopHudHierarchyProject : MonoBehaviour  {
		public MoneyWidget moneyWidget;
		public BackButtonWidget backButtonWidget;

		public UIWidget titleUpgradeContainer;
		public UILabel titleUpgrade;
		public UIWidget iconUpgrade;
		public UILabel upgradeMaxTextLabel;
		public UILabel levelUpgrade;

		public UIScrollView scroll;
		public UIGrid grid;
		public UICenterOnChild centerer;
		public ShopHudHeadTabs headTabs;
		public ShopHudSpringContent spring;
		public ShopHudButtons buttons;

		public ShopHudParams commonParams;
		public ShopHudAddParams addParams;
		public ShopHudIconParams iconParams;
		public UILinearLayout allParamsLayout;
		public ShopHudDescriptions descriptions;

		public ExpWidget wearExpWidget;
		public ShopHudUpgradeTitle upgradeTitle;
	}
}
