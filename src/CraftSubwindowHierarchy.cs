/*
 * Exposes serialized references for the craft subwindow: a backpack scroll view and table, a
 * recipe table, a start button, a result slot, a timer, and title, description and level
 * restriction labels.
 */
using UnityEngine;

using EvriNex;

public class CraftSubwindowHierarchy : MonoBehaviour
{
    public UIScrollView BackpackScrollview;
    public UITable BackpackContentsTable;

    /// <summary>
    /// Table for planks in library
    /// </summary>
    public UITable CraftContentsTable;

    public UIButton StartCraftButton;

    public CraftResultUISlot CraftResultSlot;
    public UILabel Timer;
    public UILabel DescriptionLabel;

    public UIButton RecipeLibraryButton;
    public UILabel RecipeLibraryTitle;
    public UILabel CraftTitle;
    public UILabel BackpackTitle;
    public UILabel WindowDescription;

    public UILabel LevelRestrictionLabel;
}
