/*
 * Defines two groups of string constants, each value spelled exactly like its identifier, plus
 * plain field-only classes in the Game namespace. PromptHolder gathers one entry, a list of
 * arrows, lists of result and required PromptArticul, a PromptZone and a recipe. No class here has
 * constructors or methods, so every list or reference field stays null until other code assigns
 * it.
 */
using UnityEngine;

public class PrefabNames
{
    #region NGUI

    public const string LobbyCameraPosition = "LobbyCameraPosition";

    public const string UITabbedWindow = "UITabbedWindow";
    public const string UITabButton = "UITabButton";

    #endregion


    #region FpsShooterStuff

    public const string DefaultSkinSelector = "DefaultSkinSelector";

    public const string PlayerFrame = "PlayerFrame";
    public const string PlayerVoxelFrame = "PlayerVoxelFrame";
    public const string UIRoot = "UIRoot";
    public const string DefaultCamera = "DefaultCamera";
    public const string BorderCursor = "BorderCursor";
    public const string VoxelMaterialHolder = "VoxelMaterialHolder";
    public const string HideCursor = "HideCursor";
    public const string FxMaterialsHolder = "FxMaterialsHolder";

    public const string KillCamBack = "KillCamBack";
    /// <summary>
    /// UIBlackMistScreen is kept here, while the red and white mist screen names are in
    /// PrefabNamesNGUI.
    /// </summary>
    public const string UIBlackMistScreen = "UIBlackMistScreen";
    public const string UIKillerWeaponDescription = "UIKillerWeaponDescription";
    public const string UIRecommendedItems = "UIRecommendedItems";
    public const string UIYourKiller = "UIYourKiller";
    public const string KillCamWeaponSlots = "KillCamWeaponSlots";


    #endregion FpsShooterStuff
}




namespace Game
{
    public class PromptArticul
    {
        public int id;
        public int count;
    }
    public class PromptArrowHolder
    {
        public Vector3 position;
        public string text;
        public GameObject instance;
        public GameObject anchor;
        internal UILabel label;
    }
    public class PromptZone
    {
        public bool completed;
        public int id;
    }
    public class PromptHolder
    {
        public Prompts.PromptsEntries entry;
        public System.Collections.Generic.List<PromptArrowHolder> arrows;
        public System.Collections.Generic.List<PromptArticul> resultArticuls;
        public System.Collections.Generic.List<PromptArticul> requiredArticuls;
        public PromptZone zone;
        /// <summary>
        /// This completed flag is separate from zone.completed, and nothing shown keeps the two in
        /// step. Being internal, it and recipe are visible only inside this assembly, unlike the
        /// public fields.
        /// </summary>
        internal bool completed;
        internal EvriNex.Models.RecipeModel recipe;
    }
}
