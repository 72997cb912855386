namespace Game.Gui
{
    /// <summary>
    /// A button of the in-game menu: it runs an action, or toggles a setting on and off.
    /// </summary>
    public enum InGameMenuItemTypeProject
    {
        Action,
        Toggle
    }
}
