/*
 * Reads a character record (id, name and server id); unlike the other auth replies, it never logs.
 */
using Interlace.Amf;

namespace RemoteData.Auth
{
    public class PersMessage : RemoteMessage
    {
        public string persId;
        public string name;
        public string serverId;

        public override void Deserialize(AmfObject source, bool silent)
        {
            persId = GetString(source, "pers_id");
            name = GetString(source, "name", true);
            serverId = GetString(source, "server_id");
        }
    }
}
