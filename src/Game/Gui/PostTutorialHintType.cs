namespace Game.Gui
{
    /// <summary>
    /// The hints the post-tutorial window shows.
    /// </summary>
    public enum PostTutorialHintType
    {
        PostTutorialHint,
        LearnCraftHint,
        LearnCraftHint2
    }
}
