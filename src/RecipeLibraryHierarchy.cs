/*
 * Holds the recipe library window's references: the recipe table and scroll view, the consumables
 * table and panel, labels, the craft button, tab buttons and the crystal display.
 */
using UnityEngine;

public class RecipeLibraryHierarchy : MonoBehaviour {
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
