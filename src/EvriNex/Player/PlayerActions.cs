namespace EvriNex.Player
{
    /// <summary>
    /// Values of the player model's action and uiAction.
    /// </summary>
    public static class PlayerActions
    {
        public const int None = 0;
        public const int Aiming = 1;
        public const int Dead = 7;
    }
}
