using Interlace.Amf;

namespace RemoteData.Lua
{
    /// <summary>
    /// The reply to sync: the content deploy version the server runs, the time of the last
    /// payment (0 if none) and the player's state.
    /// </summary>
    public class SyncMessage : RemoteMessage
    {
        public string deployVersion;
        public double lastPayment;
        public PlayerSyncMessage player;

        public override void Deserialize(AmfObject source, bool silent)
        {
            deployVersion = GetString(source, "deploy_version", true);
            lastPayment = GetDouble(source, "last_payment", true);
            player = GetMessage<PlayerSyncMessage>(source, "player");
            if (!silent)
            {
                Log.Online("SyncMessage: deployVersion: {0}; lastPayment: {1}; name: {2};", deployVersion, lastPayment, player.Main.name);
            }
        }
    }
}
