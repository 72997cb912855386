namespace CraftyNetworkEngine.Combat
{
    /// <summary>
    /// The kinds of kill notices the local player gets.
    /// </summary>
    public enum KillMessageType
    {
        Kill,
        KillStreak,
        Assist
    }
}
