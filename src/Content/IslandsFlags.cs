namespace Content
{
    /// <summary>
    /// Bit numbers in the flags of a common island. Bits 0-2 are read in place by the match
    /// (inverted map, global light, wear).
    /// </summary>
    public static class IslandsFlags
    {
        public const int IsBuildAllowed = 3;
    }
}
