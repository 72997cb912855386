namespace SolleTo.Sounds
{
    /// <summary>
    /// Sound group ids the shop plays by name.
    /// </summary>
    public static class SoundGroup
    {
        public const int BackButton = 7;
        public const int ButtonInventory = 8;
    }
}
