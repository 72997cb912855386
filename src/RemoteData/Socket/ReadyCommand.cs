/*
 * Builds the ready request, which carries no payload beyond the cmd, ts and sig keys added to the
 * object from GetAmfObject.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class ReadyCommand : RemoteCommand
    {
        public ReadyCommand()
        {
            this.cmd = "ready";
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
            // With no fields to show, the log line is just the type name.
            return string.Format("ReadyCommand:");
        }
    }
}
