/*
 * Reads a player's use of a consumable: who used it (pers_id), which article (artikul_id) and a
 * health value, logging the result unless silent.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class ConsumableUseMessage : RemoteMessage
    {
        public string persId;
        public int artikulId;
        public int health;

        public override void Deserialize(AmfObject source, bool silent)
        {
            persId = GetString(source, "pers_id");
            artikulId = GetInt(source, "artikul_id");
            // Unlike the two keys above, health is read with the extra true argument to GetInt.
            health = GetInt(source, "health", true);
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("ConsumableUseMessage: persId: {0}; artikulId: {1}; health: {2};", persId, artikulId, health);
        }
    }
}
