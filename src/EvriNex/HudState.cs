namespace EvriNex
{
    /// <summary>
    /// Bits of the one HUD state mask that HudStateSwitcher switches (see EvriNex.Gui.HudStateBitmask
    /// for the map of the bits). A state is a set of bits; an element registered under a mask is
    /// shown while the state shares a bit with it.
    /// </summary>
    public static class HudState
    {
        public const long LobbyShow = 1L << 5;
        public const long Default = 1L << 7;
        public const long MainMenu = 1L << 10;
        public const long LevelTimer = 1L << 13;
        public const long Inventory = 1L << 27;
        public const long SHOP = 1L << 28;
        public const long GotchaMode = 1L << 31;
        public const long Casting = 1L << 0;
        /// <summary>
        /// The gotcha screen with its stocks panel.
        /// </summary>
        public const long GACHA_WELCOME = GotchaMode | (1L << 30) | (1L << 32);
        /// <summary>
        /// A solo level: the battle HUD of the modes without their own policy.
        /// </summary>
        public const long Game = 8691727L;
        public const long GameTutorial = Game | (1L << 8);
    }

    public static class HudStateId
    {
        public static class List
        {
            /// <summary>
            /// Nothing of the HUD shown.
            /// </summary>
            public const long ENGINE_OFF = 0L;
        }
    }
}
