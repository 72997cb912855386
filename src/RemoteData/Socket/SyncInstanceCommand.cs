/*
 * Builds the sync_instance request, which has no payload of its own: Serialize sends only cmd, ts
 * and sig.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class SyncInstanceCommand : RemoteCommand
    {
        public SyncInstanceCommand()
        {
            // This string is the only thing that sets this command apart from SyncMapCommand and
            // SyncPlayerCommand, which serialize the same way.
            this.cmd = "sync_instance";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = GetAmfObject();
            obj.Properties["cmd"] = cmd;
            obj.Properties["ts"] = ts;
            obj.Properties["sig"] = sig;
            if (!silent)
                Log.Online(ToString());
            return obj;
        }

        public override string ToString()
        {
            return string.Format("SyncInstanceCommand:");
        }
    }
}
