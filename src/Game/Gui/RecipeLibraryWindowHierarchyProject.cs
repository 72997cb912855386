/*
 * Declares two inspector reference holders for a recipe library. The first is a scroll button for
 * one recipe with its result widgets, toggle and button. The second is the window with its recipe
 * table, scroll view, ingredients table and panel, labels, tabs, craft button and crystals
 * display.
 */
using UnityEngine;
using UI.Hierarchy;

namespace Game.Gui {
	public class RecipeLibraryButtonHierarchyProject : ScrollButtonBaseHierarchy {
		public UILabel resultName;
		public UISprite resultImage;
		public UIToggle selectionToggle;
		public UIButton button;

		/// <summary>
		/// groupSortId and itemId are plain values stored on the button next to its widget
		/// references.
		/// </summary>
		public int groupSortId;

		public int itemId;
	}

	public class RecipeLibraryWindowHierarchyProject : MonoBehaviour {
		public UITable recipesTable;
		public UIScrollView recipesScrollView;
		public UICenterOnChild centerScrollViewOnChild;

		public UITable recipeConsumablesTable;
		public UILabel descriptionLabel;

		public UILabel windowTitleLabel;

		public UILabel requiredLabel;

		public UIButton craftNowButton;
		public UILabel craftNowButtonLabel;

		public UILabel leveLabel;

		public UIWidget tabsWidget;
		public UIButton[] tabButtons;

		public UIPanel recipeConsumablesPanel;

		public UIWidget crystalsContainer;
		public UILabel crystalsLabel;
	}
}
