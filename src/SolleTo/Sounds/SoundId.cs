namespace SolleTo.Sounds
{
    /// <summary>
    /// Ids in the sounds and sound groups tables that the interface plays by name.
    /// </summary>
    public static class SoundId
    {
        public const int OpenWindow = 4;
        public const int CloseWindow = 5;
        public const int OpenSomeButton = 6;
        public const int UI_NewPlayerMode = 220;
    }
}
