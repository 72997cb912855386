/// <summary>
/// Constant holders: TutorialMode gives four integer codes, and TutorialMessage1 gives the string
/// keys of tutorial prompts for the crafting steps and for the jump, move, look and prompt steps.
/// </summary>
public class TutorialMode
{
    public const int MOVE = 1;
    public const int CRAFT = 2;
    public const int PROMPT = 3;
    public const int ATTACK = 4;
}

/// <summary>
/// The constant names and the numbers inside the keys differ, for example SelectSlot holds
/// Prompt_Craft6_SelectSlot1, so go by the string value.
/// </summary>
public class TutorialMessage1
{
    public const string OpenBackpack = "Prompt_Craft1_OpenBackpack";
    public const string OpenLibrary = "Prompt_Craft2_OpenLibrary";
    public const string SelectRecipeGroup = "Prompt_Craft3_SelectRecipeGroup";

    /// <summary>
    /// This key shares the Craft3 number with SelectRecipeGroup, and no key in this class uses
    /// Craft5.
    /// </summary>
    public const string SelectRecipie = "Prompt_Craft3_SelectRecipie";

    public const string OpenCraftWindow = "Prompt_Craft4_OpenCraftWindow";

    public const string SelectSlot = "Prompt_Craft6_SelectSlot1";
    public const string AddSlot = "Prompt_Craft7_AddSlot";

    public const string MoveResultStart = "Prompt_Craft8_MoveResultStart";
    public const string MoveResultComplete = "Prompt_Craft9_MoveResultComplete";
    public const string CloseCraftWindow = "Prompt_Craft10_CloseCraftWindow";

    public const string TutorialJump = "Prompt_TutorialJump";
    public const string TutorialMove = "Prompt_TutorialMove";
    public const string TutorialLook = "Prompt_TutorialLook";
    public const string TutorialUsePrompts = "Prompt_TutorialUsePrompts";
}
