/*
 * Reads a player's id and health from a sync and logs both unless silent; neither key is passed
 * the true argument.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class PlayerSyncStateMessage : RemoteMessage
    {
        public string persId;
        public int health;

        public override void Deserialize(AmfObject source, bool silent)
        {
            persId = GetString(source, "pers_id");
            health = GetInt(source, "health");
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("PlayerSyncStateMessage: persId: {0}; health: {1};", persId, health);
        }
    }
}
