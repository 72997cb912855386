namespace EvriNex.Content
{
    /// <summary>
    /// Game-wide settings of the HUD.
    /// </summary>
    public static class GameSettings
    {
        /// <summary>
        /// HUD state bits named by context (see EvriNex.Gui.HudStateBitmask).
        /// </summary>
        public enum HudContext
        {
            /// <summary>
            /// Shooting: the crosshair's aim.
            /// </summary>
            FightMode = 1 << 1
        }
    }
}
