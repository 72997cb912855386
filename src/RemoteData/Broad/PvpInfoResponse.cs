using Interlace.Amf;

namespace RemoteData.Broad
{
    /// <summary>
    /// Where a match runs: the socket server's ip and tcp_port and the match's island_id.
    /// </summary>
    public class PvpInfoResponse : RemoteMessage
    {
        public string ip;
        public int tcpPort;
        public int islandId;

        public override void Deserialize(AmfObject source, bool silent)
        {
            ip = GetString(source, "ip");
            tcpPort = GetInt(source, "tcp_port");
            islandId = GetInt(source, "island_id");
            if (!silent)
            {
                Log.Online("PvpInfoResponse: ip: {0}; tcpPort: {1}; islandId: {2};", ip, tcpPort, islandId);
            }
        }
    }
}
