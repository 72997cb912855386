namespace Game.Banking
{
    /// <summary>
    /// Bit numbers in the flags of an inapp entry.
    /// </summary>
    public enum FlagType
    {
        IsStarterpack = 0
    }
}
