using Interlace.Amf;

namespace RemoteData.Broad
{
    /// <summary>
    /// The match entered: its socket ip, tcp_port and island_id, and pvp_info, which is absent
    /// when no match could be entered yet (the client asks again a second later).
    /// </summary>
    public class PvpEntryResponse : RemoteMessage
    {
        public string ip;
        public int tcpPort;
        public int islandId;
        public PvpInfoResponse pvpInfo;

        public override void Deserialize(AmfObject source, bool silent)
        {
            pvpInfo = GetMessage<PvpInfoResponse>(source, "pvp_info", true);
            ip = GetString(source, "ip", pvpInfo == null);
            tcpPort = GetInt(source, "tcp_port", pvpInfo == null);
            islandId = GetInt(source, "island_id", pvpInfo == null);
            if (!silent)
            {
                Log.Online("PvpEntryResponse: ip: {0}; tcpPort: {1}; islandId: {2};", ip, tcpPort, islandId);
            }
        }
    }
}
