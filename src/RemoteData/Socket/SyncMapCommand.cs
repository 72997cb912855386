/*
 * Builds the sync_map request, which has no payload: Serialize writes just cmd, ts and sig into
 * the object from GetAmfObject.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class SyncMapCommand : RemoteCommand
    {
        public SyncMapCommand()
        {
            this.cmd = "sync_map";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            // Nothing in this command varies between instances except what ts and sig hold.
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
            return string.Format("SyncMapCommand:");
        }
    }
}
