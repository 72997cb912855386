/*
 * Reads one server entry, whose id and url are both required.
 */
using System.Collections.Generic;
using Interlace.Amf;

namespace RemoteData.Auth
{
    public class ServerMessage : RemoteMessage
    {
        public string id;
        public string url;
        public List<PersMessage> persList;

        public override void Deserialize(AmfObject source, bool silent)
        {
            id = GetString(source, "id");
            url = GetString(source, "url");
            // persList is reset rather than read because Read may hand back a pooled instance that
            // still holds an old list.
            persList = null;
        }
    }
}
