/*
 * Extends the scroll button base with a recipe result's name and image, a selection toggle, a
 * button, and sort group and item ids.
 */
using UnityEngine;

public class RecipeLibraryButtonHierarchy : ScrollButtonBaseHierarchy
{
	public UILabel resultName;
	public UISprite resultImage;
	public UIToggle selectionToggle;

    public UIButton button;

    public int groupSortId;
    public int itemId;
}
