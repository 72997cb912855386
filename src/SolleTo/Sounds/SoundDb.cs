namespace SolleTo.Sounds
{
    /// <summary>
    /// Sound ids of the lobby slot machine.
    /// </summary>
    public enum SoundDb
    {
        LOBBY_SLOT_REEL_START = 221,
        LOBBY_SLOT_REEL_STOP = 222,
        LOBBY_SLOT_REEL_STOP2 = 223
    }
}
