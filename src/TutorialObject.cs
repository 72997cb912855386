/*
 * Tags a scene object with a tutorial ID through a component, and lists the known ID values as
 * integer constants grouped into basic controls, crafting steps and menu items.
 */
using SolleTo.Infrastructure;
using UnityEngine;

public class TutorialObject : MonoBehaviour
{
    public int ID;
}

/// <summary>
/// The IDs are plain ints rather than an enum, so TutorialObject.ID and TutorialStorage.Register
/// accept any number.
/// </summary>
public class TutorialObjectID
{
    public const int Undefined = 0;

    public const int Look = 14;
    public const int Move = 1;
    public const int Jump = 2;
    public const int Attack = 13;
    public const int MeleeBlock1 = 14;
    public const int ChangeWeapon = 15;
    public const int Grenade = 16;
    public const int SelectAutomaticWeapon = 17;

    /// <summary>
    /// The crafting values do not run in numeric order as listed, so match them by constant, not by
    /// position.
    /// </summary>
    public const int Craft_OpenBackpack = 3;
    public const int Craft_OpenLibrary = 4;
    public const int Craft_CloseLibraryWindow = 6;
    public const int Craft_CloseLibraryWindowButton = 9;
    public const int Craft_CloseCraftWindow = 12;
    public const int Craft_SelectRecipie = 5;
    public const int Craft_SelectGroup = 7;
    public const int Craft_SelectSlot = 8;
    public const int Craft_MoveResultStart = 10;
    public const int PromptButton = 11;

    public const int MeleeWeapons = 100;
    public const int MeleeWeaponsSelector = 101;
    public const int MenuButton = 102;
}
