/*
 * Reads the player's own match state, one entry of PlayerSyncMessage's pvp_battle array: side,
 * health and armour with maxima, the ready flag and spawn time.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    /// <summary>
    /// The player's state in the match: side, health, armour, whether ready (1) and when spawned.
    /// </summary>
    public class PvpBattleMessage : RemoteMessage
    {
        public int side;
        public int health;
        public int maxHealth;
        public int armor;
        public int maxArmor;
        public int ready;
        public double started;

        public override void Deserialize(AmfObject source, bool silent)
        {
            side = GetInt(source, "side", true);
            // health and max_health are the only keys read without the true argument.
            health = GetInt(source, "health");
            maxHealth = GetInt(source, "max_health");
            armor = GetInt(source, "armor", true);
            maxArmor = GetInt(source, "max_armor", true);
            // ready is kept as an int rather than a bool; per the summary 1 means ready.
            ready = GetInt(source, "ready", true);
            started = GetDouble(source, "started", true);
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("PvpBattleMessage: side: {0}; health: {1}; maxHealth: {2}; armor: {3}; maxArmor: {4}; ready: {5}; started: {6};", side, health, maxHealth, armor, maxArmor, ready, started);
        }
    }
}
