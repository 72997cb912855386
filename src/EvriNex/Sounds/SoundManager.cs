using SolleTo.Sounds;

namespace EvriNex.Sounds
{
    /// <summary>
    /// Plays the game's sounds under the player's settings: effects only while sound is on,
    /// the ambient (music) group only while music is on, each at its volume. Audio output itself
    /// is the engine's; here is what plays and how loud.
    /// </summary>
    public class SoundManager : PermanentSingleton
    {
        public bool soundOn = true;
        public bool musicOn = true;
        public float effectsVolume = 1f;
        public float musicVolume = 1f;

        // Read as the sound flag stands, before any UpdateVolume.
        public float EffectsVolumeCurrent => soundOn ? effectsVolume : 0f;
        public float MusicVolumeCurrent { get; private set; }
        public int AmbientGroupId { get; private set; }

        public override void Init()
        {
            soundOn = PersistanceManager.Get<PersistanceUserSettings>().soundOn;
            musicOn = PersistanceManager.Get<PersistanceUserSettings>().musicOn;
            UpdateVolume();
        }

        /// <summary>
        /// Applies the music flag and volume set by the settings; the effects' are read as they stand.
        /// </summary>
        public void UpdateVolume()
        {
            MusicVolumeCurrent = musicOn ? musicVolume : 0f;
        }

        /// <summary>
        /// The loudness a sound gets now; 0 means it is not played.
        /// </summary>
        public float Play(SoundInfo sound)
        {
            if (sound.ambient)
            {
                AmbientGroupId = sound.soundId;
                return MusicVolumeCurrent * sound.volume;
            }
            return EffectsVolumeCurrent * sound.volume;
        }

        public void StopAmbient()
        {
            AmbientGroupId = 0;
        }
    }
}
