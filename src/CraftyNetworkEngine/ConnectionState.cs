namespace CraftyNetworkEngine
{
    /// <summary>
    /// Where the match connection stands: not yet connected, connected and authorising, synced
    /// and working, reconnecting, or given up (frozen).
    /// </summary>
    public enum ConnectionState
    {
        NotConnected,
        Authorization,
        Working,
        Disconnecting,
        Freezed
    }
}
