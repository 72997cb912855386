/*
 * Reads one damaged player from a projectile hit's players_damage_list: the target's id, health
 * and armour.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class PlayerDamageMessage : RemoteMessage
    {
        public string target;
        public int health;
        public int armor;

        public override void Deserialize(AmfObject source, bool silent)
        {
            target = GetString(source, "target");
            health = GetInt(source, "health");
            // armor is passed the true argument; target and health are not.
            armor = GetInt(source, "armor", true);
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("PlayerDamageMessage: target: {0}; health: {1}; armor: {2};", target, health, armor);
        }
    }
}
