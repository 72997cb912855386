namespace EvriNex.Gui
{
    /// <summary>
    /// What a window is, for the HUD mode ControlModeManager sets while it is in front.
    /// </summary>
    public enum WindowType
    {
        Default,
        Inventory,
        HiderInventory,
        Shop,
        GameMode,
        BattleStatsTableInitial,
        BattleStatsTableResult
    }
}
