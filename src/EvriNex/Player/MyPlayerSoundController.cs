/*
 * Plays a 2D group sound when the local player's health drops but stays above zero, and another
 * when the player dies.
 */
using System;
using SolleTo.Sounds;

namespace EvriNex.Player
{
    /// <summary>
    /// Sounds of the local player's own state: hurt and death.
    /// </summary>
    public class MyPlayerSoundController : IDisposable
    {
        // Sound groups of being hurt and of dying.
        private const int HurtSoundGroup = 9;
        private const int DeathSoundGroup = 10;

        private readonly MyPlayerStatsModel model_;

        public MyPlayerSoundController(MyPlayerStatsModel model)
        {
            model_ = model;
            Resubscribe();
        }

        public void Resubscribe()
        {
            // Removing before adding keeps exactly one handler of each kind however often
            // Resubscribe is called.
            model_.HealthChanged -= HandleHealthChanged;
            model_.Died -= HandleDied;
            model_.HealthChanged += HandleHealthChanged;
            model_.Died += HandleDied;
        }

        private void HandleHealthChanged(int prev, int current, string attackerId, bool isHeadshot)
        {
            // A lethal hit reports current 0, so it plays no hurt sound; healing or unchanged
            // health plays nothing either.
            if (current < prev && current > 0)
                SoundProvider.PlayGroupSound2D(HurtSoundGroup);
        }

        private void HandleDied()
        {
            SoundProvider.PlayGroupSound2D(DeathSoundGroup);
        }

        public void Dispose()
        {
            model_.HealthChanged -= HandleHealthChanged;
            model_.Died -= HandleDied;
        }
    }
}
