using Interlace.Amf;

namespace RemoteData.Broad
{
    /// <summary>
    /// pvpInfo is null when the player is in no match.
    /// </summary>
    public class PvpCheckMessage : RemoteMessage
    {
        public PvpInfoResponse pvpInfo;

        public override void Deserialize(AmfObject source, bool silent)
        {
            pvpInfo = GetMessage<PvpInfoResponse>(source, "pvp_info", true);
            if (!silent)
            {
                Log.Online("PvpCheckMessage: in match: {0};", pvpInfo != null);
            }
        }
    }
}
