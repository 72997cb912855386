using EvriNex.Sounds;
using UnityEngine;

namespace SolleTo.Sounds
{
    /// <summary>
    /// Plays a sound or a sound group (one sound of it) by id through the sound manager, if there
    /// is one.
    /// </summary>
    public static class SoundProvider
    {
        public static void PlaySingleSound2D(int soundId, float volume = 1f)
        {
            Play(new SoundInfo(soundId) { volume = volume });
        }

        public static void PlayGroupSound2D(int groupId, float volume = 1f)
        {
            Play(new SoundInfo(groupId) { volume = volume, group = true });
        }

        public static void PlayGroupSound3D(Vector3 position, int groupId, float volume = 1f)
        {
            Play(new SoundInfo(groupId) { volume = volume, group = true, position = position });
        }

        /// <summary>
        /// The ambient loop of a location or island.
        /// </summary>
        public static void SoundAmbientGroup(int groupId)
        {
            Play(new SoundInfo(groupId) { group = true, ambient = true });
        }

        private static void Play(SoundInfo sound)
        {
            SoundManager soundManager;
            if (SingletonManager.TryGet(out soundManager))
                soundManager.Play(sound);
        }
    }
}
