using System.Collections.Generic;
using Interlace.Amf;

namespace RemoteData.Auth
{
    /// <summary>
    /// The server list and the account's characters on them. The two lookups are built by
    /// HttpAuthOnline after the reply is read.
    /// </summary>
    public class ServersMessage : RemoteMessage
    {
        public ServerMessage[] serverList;
        public PersMessage[] persList;
        public Dictionary<string, ServerMessage> serversById;
        public Dictionary<string, PersMessage> persById;

        public override void Deserialize(AmfObject source, bool silent)
        {
            serverList = GetArray<ServerMessage>(source, "server_list");
            persList = GetArray<PersMessage>(source, "pers_list");
            if (!silent)
            {
                Log.Online("ServersMessage: servers: {0}; pers: {1};", serverList.Length, persList.Length);
            }
        }
    }
}
