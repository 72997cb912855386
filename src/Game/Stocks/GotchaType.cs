namespace Game.Stocks
{
    /// <summary>
    /// Ids of the gotcha entries (gotchaId) the client opens.
    /// </summary>
    public enum GotchaType
    {
        Lobby = 1
    }
}
