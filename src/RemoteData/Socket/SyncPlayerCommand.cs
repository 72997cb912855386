/*
 * Builds the sync_player request, which has no payload; Serialize adds cmd, ts and sig to the
 * GetAmfObject result and logs unless silent is true.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class SyncPlayerCommand : RemoteCommand
    {
        public SyncPlayerCommand()
        {
            // Serialize copies this value into the cmd key of every payload.
            this.cmd = "sync_player";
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
            return string.Format("SyncPlayerCommand:");
        }
    }
}
