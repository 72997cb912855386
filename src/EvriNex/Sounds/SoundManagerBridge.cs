using SolleTo.Sounds;

namespace EvriNex.Sounds
{
    /// <summary>
    /// The interface's way to the sound manager: button clicks and stopping the ambient.
    /// </summary>
    public class SoundManagerBridge : PermanentSingleton
    {
        // The interface button press sound.
        private const int ClickSoundId = 1;

        public void SoundClick()
        {
            SoundProvider.PlaySingleSound2D(ClickSoundId);
        }

        public void StopAmbient()
        {
            SoundManager soundManager;
            if (SingletonManager.TryGet(out soundManager))
                soundManager.StopAmbient();
        }
    }
}
