/*
 * Declares inspector reference holders for a skin shop. Each skin button has price, new-tag,
 * image, preview and two toggles. The subwindow has a grid, scroll view, description, buy button
 * and moving sprite.
 */
using UnityEngine;
using UI.Hierarchy;

namespace Game.Gui {
	public class SkinItemHierarchyProject : ScrollButtonBaseHierarchy {
		public UIButton button;
		public UILabel price;
		public UILabel newLabel;
		public UITexture image;
		public UITexture preivew;
		public UIToggle selectionToggle;
		public UIToggle currentlySelectedToggle;
	}

	public class SkinSubwindowHierarchyProject : MonoBehaviour {
		public UIGrid ContentsGrid;
		public UIScrollView ScrollView;
		public UILabel DescriptionLabel;
		public UIButton BuyButton;
		public UILabel BuyButtonLabel;

		public UI2DSprite MovingSprite;
	}
}
