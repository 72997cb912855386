/*
 * Builds an unknown_ping command with a user id, udid and client version. It also carries an
 * optional notFromStore value that callers can set on the public field after construction.
 * Serialize writes the fields, adds cmd, ts and sig, logs unless silent and returns the AMF
 * object.
 */
namespace RemoteData
{
    using Interlace.Amf;
    using RemoteData.Socket;

    public class UnknownPingCommand : RemoteCommand
    {
        private int userId;
        private string udid;
        private string clientVersion;
        public int? notFromStore = null;

        public UnknownPingCommand(int userId, string udid, string clientVersion)
        {
            this.userId = userId;
            this.udid = udid;
            this.clientVersion = clientVersion;
            this.cmd = "unknown_ping";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject amf = base.GetAmfObject();
            amf.Properties["user_id"] = this.userId;
            amf.Properties["udid"] = this.udid;
            amf.Properties["client_version"] = this.clientVersion;
            // not_from_store is written only when a value has been set; a null leaves the key out
            // of the message entirely.
            if (notFromStore != null)
            {
                amf.Properties["not_from_store"] = notFromStore.Value;
            }
            amf.Properties["cmd"] = this.cmd;
            amf.Properties["ts"] = this.ts;
            amf.Properties["sig"] = this.sig;
            if (!silent)
            {
                Log.Online(this.ToString(), new object[0]);
            }
            return amf;
        }

        public override string ToString()
        {
            // A null notFromStore formats as empty text, giving "notFromStore: ;".
            return string.Format("UnknownPingCommand: userId: {0}; udid: {1}; clientVersion: {2}; notFromStore: {3};", this.userId, this.udid, this.clientVersion, this.notFromStore);
        }
    }
}
