/*
 * Reads a player's spawn: id, health and armour with maxima, spawn time, and the position and
 * rotation as nested VectorMessage objects.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class PlayerSpawnMessage : RemoteMessage
    {
        public string persId;
        public int health;
        public int maxHealth;
        public int armor;
        public int maxArmor;
        public double started;
        public VectorMessage position;
        public VectorMessage rotation;

        public override void Deserialize(AmfObject source, bool silent)
        {
            persId = GetString(source, "pers_id");
            health = GetInt(source, "health");
            maxHealth = GetInt(source, "max_health");
            armor = GetInt(source, "armor", true);
            maxArmor = GetInt(source, "max_armor", true);
            started = GetDouble(source, "started", true);
            // position and rotation are read without the true argument, like pers_id, health and
            // max_health.
            position = GetMessage<VectorMessage>(source, "position");
            rotation = GetMessage<VectorMessage>(source, "rotation");
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            // Position and rotation are not logged.
            return string.Format("PlayerSpawnMessage: persId: {0}; health: {1}; maxHealth: {2}; armor: {3}; maxArmor: {4}; started: {5};", persId, health, maxHealth, armor, maxArmor, started);
        }
    }
}
