/*
 * Builds the pvp_exit request, whose only payload value is the isAbortPvp flag, sent under
 * is_abort_pvp alongside cmd, ts and sig; Serialize logs ToString unless silent is true.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class PvpExitCommand : RemoteCommand
    {
        private readonly bool isAbortPvp;

        public PvpExitCommand(bool isAbortPvp)
        {
            this.isAbortPvp = isAbortPvp;
            this.cmd = "pvp_exit";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = GetAmfObject();
            // The flag goes out as an AMF boolean, not as an integer.
            obj.Properties["is_abort_pvp"] = isAbortPvp;
            obj.Properties["cmd"] = cmd;
            obj.Properties["ts"] = ts;
            obj.Properties["sig"] = sig;
            if (!silent)
                Log.Online(ToString());
            return obj;
        }

        public override string ToString()
        {
            return string.Format("PvpExitCommand: isAbortPvp: {0};",
                isAbortPvp);
        }
    }
}
