/*
 * Holds the match-wide settings: maximum health, the HP-visible and invisible times, three
 * regeneration tiers that each have a time and a per-second amount, the assassin chest kill count
 * and the ping interval. Deserialize reads them through MultiplayerContentKeys and then calls the
 * base.
 */
using SolleTo.Content;

namespace CraftyMultiplayerEngine
{
    public class PvpSettingsEntries : ContentItem
    {
        public int HealthMax;
        public int HPVisibleTime;
        public int InvisibleTime;
        public int RegenTime1;
        public int RegenTime2;
        public int RegenTime3;
        public int RegenPerSecond1;
        public int RegenPerSecond2;
        public int RegenPerSecond3;
        public int assassinChestKills;
        public int pingTimeInterval;

        /// <summary>
        /// Unlike the other rows, this one has no id, and intKey is never set here.
        /// </summary>
        public override void Deserialize()
        {
            HealthMax = TryGetInt(MultiplayerContentKeys.HealthMax, 0);
            HPVisibleTime = TryGetInt(MultiplayerContentKeys.HPVisibleTime, 0);
            InvisibleTime = TryGetInt(MultiplayerContentKeys.InvisibleTime, 0);
            RegenTime1 = TryGetInt(MultiplayerContentKeys.RegenTime1, 0);
            RegenTime2 = TryGetInt(MultiplayerContentKeys.RegenTime2, 0);
            RegenTime3 = TryGetInt(MultiplayerContentKeys.RegenTime3, 0);
            RegenPerSecond1 = TryGetInt(MultiplayerContentKeys.RegenPerSecond1, 0);
            RegenPerSecond2 = TryGetInt(MultiplayerContentKeys.RegenPerSecond2, 0);
            RegenPerSecond3 = TryGetInt(MultiplayerContentKeys.RegenPerSecond3, 0);
            assassinChestKills = TryGetInt(MultiplayerContentKeys.assassinChestKills, 0);
            // pingTimeInterval is the only field whose default is 60 rather than 0.
            pingTimeInterval = TryGetInt(MultiplayerContentKeys.pingTimeInterval, 60);
            base.Deserialize();
        }
    }
}
