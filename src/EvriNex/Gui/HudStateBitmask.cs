namespace EvriNex.Gui
{
    /// <summary>
    /// The bits of the HUD state mask, as the states the game switches to use them:
    /// 0 movement controls and battle HUD, 1 shooting (crosshair, zoom), 2 action buttons,
    /// 3 barrages, 5 lobby gift, 7 basic HUD menu, 8 tutorial prompts, 9 back from PvP,
    /// 10 main menu, 11 lobby, 12 economy buttons, 13 timer, 14 player info, 15 score,
    /// 16 PvP lobby start, 17 in-round menu, 18 player stats, 19 radar, 20 PvP info, 23 battle menu,
    /// 26 lobby tags, 27 inventory, 28 shop, 29-30 gotcha widgets, 31 gotcha, 32 stocks panel.
    /// </summary>
    public static class HudStateBitmask
    {
        public const long UNMOVABLE_PVP_LOBBY = 1L << 9;
        public const long LOBBY = 1L << 11;
        public const long IN_PVP = 1L << 12;
        public const long PLAYER_INFO = 1L << 14;
        public const long IN_PVP_LOBBY = 1L << 16;
        /// <summary>
        /// The menu button: in a match's PvP lobby (the kill-cam) and in the lobby.
        /// </summary>
        public const long INROUND_IN_UFC = (1L << 17) | HudState.MainMenu;
        public const long PVP_INFO = 1L << 20;
        /// <summary>
        /// The lobby and the inventory.
        /// </summary>
        public const long LOBBY_STATES = HudState.MainMenu | HudState.Inventory;
    }

    public static class HudControlsType
    {
        public const long Battle = 1L << 0;
        public const long Joystick = 1L << 0;
        public const long Menu = 1L << 23;
    }

    public static class GameHudState
    {
        public const long Battle = 1L << 0;
        public const long NoAmmo = 1L << 2;
        public const long GameTimer = HudState.LevelTimer;
        public const long PlayerStatisticsProject = 1L << 15;
        public const long PlayerStats = 1L << 18;
        public const long Radar = 1L << 19;
    }

    public static class HeadUpDiplayStateType
    {
        public const long Battle = 1L << 1;
        public const long Lobby = HudState.MainMenu;
    }

    public static class HUDProjectController
    {
        public const long MOBILE_UI_SHOOTING = 1L << 1;
        public const long MM_BARRAGES = 1L << 3;
    }

    public static class HudSateType
    {
        public const long ShowScoreCounter = 1L << 15;
    }

    /// <summary>
    /// The states of the lobby scene (the values ShopHudProject switches to).
    /// </summary>
    public static class GameStateHudType
    {
        public const long Lobby = 1677745184L;
        public const long Show = 134234112L;
        public const long Buy = HudState.SHOP;
    }

    public static class DisplayState
    {
        public const long Inventory = HudState.Inventory;
        public const long ModeSelect = GameStateHudType.Lobby;
        public const long Shop = HudState.SHOP;
    }

    public static class HudTypes
    {
        public const long LobbyGotchaHud = HudState.GotchaMode;
        public const long LobbyMenuButtonsHud = GameStateHudType.Lobby;
    }

    public static class HudMode
    {
        /// <summary>
        /// The crystal widget: lobby, inventory and shop.
        /// </summary>
        public const long Pool = HudStateBitmask.IN_PVP | HudState.Inventory | HudState.SHOP;
    }

    public static class HudTag
    {
        public const long Lobby = 1L << 26;
    }

}
