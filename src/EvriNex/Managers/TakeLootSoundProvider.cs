using SolleTo.Sounds;

namespace EvriNex.Managers
{
    public static class TakeLootSoundProvider
    {
        // The sound group of picking loot up.
        private const int TakeLootSoundGroup = 5;

        public static void PlayTakeLootSound()
        {
            SoundProvider.PlayGroupSound2D(TakeLootSoundGroup);
        }
    }
}
