/// <summary>
/// TutorialStorage ids of the objects the tutorial points at, beside the numbers the steps use
/// (11: the prompts button).
/// </summary>
public static class TutorialKeys
{
    public const int TS_OpenRecipeButton = 10;
}
