/*
 * Reads everything the match holds about one player: identity, skin, levels, side, health and
 * armour with their maxima, spawn time and hide voxel. It is read both singly inside
 * PlayerInMessage and as the elements of SyncInstanceMessage's players array.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    /// <summary>
    /// A player of the match as the match knows it.
    /// </summary>
    public class PlayerMessage : RemoteMessage
    {
        public string persId;
        public string name;
        public int skinId;
        public int level;
        public int wearLevel;
        public int side;
        public int health;
        public int maxHealth;
        public int armor;
        public int maxArmor;
        /// <summary>
        /// started is a double, like the other time values in these messages.
        /// </summary>
        public double started;
        public int hideVoxelId;

        public override void Deserialize(AmfObject source, bool silent)
        {
            persId = GetString(source, "pers_id");
            name = GetString(source, "name", true);
            skinId = GetInt(source, "skin_id", true);
            level = GetInt(source, "level", true);
            wearLevel = GetInt(source, "wear_level", true);
            side = GetInt(source, "side", true);
            // health and max_health, with pers_id, are the keys read without the true argument;
            // the rest are passed true.
            health = GetInt(source, "health");
            maxHealth = GetInt(source, "max_health");
            armor = GetInt(source, "armor", true);
            maxArmor = GetInt(source, "max_armor", true);
            started = GetDouble(source, "started", true);
            hideVoxelId = GetInt(source, "hide_voxel_id", true);
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("PlayerMessage: persId: {0}; name: {1}; skinId: {2}; level: {3}; wearLevel: {4}; side: {5}; health: {6}; maxHealth: {7}; armor: {8}; maxArmor: {9}; started: {10}; hideVoxelId: {11};", persId, name, skinId, level, wearLevel, side, health, maxHealth, armor, maxArmor, started, hideVoxelId);
        }
    }
}
