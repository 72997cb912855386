namespace CraftyNetworkEngine
{
    /// <summary>
    /// The network steps of entering a game, as game state ids after those of GameStateType.
    /// </summary>
    public static class NetworkGameStates
    {
        public const int NetworkData = 512;
        public const int Authentication = 1024;
        public const int Sync = 2048;
    }
}
