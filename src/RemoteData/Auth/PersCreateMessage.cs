/*
 * Reads the reply to character creation, the new character's id and name, and logs both unless
 * silent.
 */
using Interlace.Amf;

namespace RemoteData.Auth
{
    public class PersCreateMessage : RemoteMessage
    {
        public string persId;
        public string name;

        public override void Deserialize(AmfObject source, bool silent)
        {
            persId = GetString(source, "pers_id");
            name = GetString(source, "name", true);
            if (!silent)
            {
                Log.Online("PersCreateMessage: persId: {0}; name: {1};", persId, name);
            }
        }
    }
}
