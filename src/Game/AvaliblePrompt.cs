namespace Game
{
    /// <summary>
    /// What pressing the prompts button finds: a prompt not shown yet, the one already shown, or
    /// none.
    /// </summary>
    public enum AvaliblePrompt
    {
        None,
        New,
        Same
    }
}
