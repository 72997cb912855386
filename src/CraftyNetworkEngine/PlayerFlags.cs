namespace CraftyNetworkEngine
{
    /// <summary>
    /// Bit numbers in the flags of the character's main data in a sync.
    /// </summary>
    public static class PLAYERFLAG
    {
        public const int ADMIN = 0;
    }

    /// <summary>
    /// Bit numbers in the account flags (user_flags) of a sync.
    /// </summary>
    public static class PLAYERINFO_FLAG
    {
        public const int IS_PAYER = 0;
    }
}
