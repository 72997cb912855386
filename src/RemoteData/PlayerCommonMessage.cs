using Interlace.Amf;

namespace RemoteData
{
    /// <summary>
    /// Account-wide data in a sync: the server's clock and the account flag bits
    /// (PLAYERINFO_FLAG).
    /// </summary>
    public class PlayerCommonMessage : RemoteMessage
    {
        public double serverTime;
        public int userFlags;

        public override void Deserialize(AmfObject source, bool silent)
        {
            serverTime = GetDouble(source, "server_time");
            userFlags = GetInt(source, "user_flags", true);
        }
    }
}
