/*
 * Builds the upgrade_artikul request, which sends artikulId under the artikul_id key together with
 * cmd, ts and sig, and logs ToString unless silent is true.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class UpgradeArtikulCommand : RemoteCommand
    {
        private readonly int artikulId;

        /// <summary>
        /// The id is not checked, so zero or a negative value passes straight into the payload.
        /// </summary>
        public UpgradeArtikulCommand(int artikulId)
        {
            this.artikulId = artikulId;
            this.cmd = "upgrade_artikul";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = GetAmfObject();
            obj.Properties["artikul_id"] = artikulId;
            obj.Properties["cmd"] = cmd;
            obj.Properties["ts"] = ts;
            obj.Properties["sig"] = sig;
            if (!silent)
                Log.Online(ToString());
            return obj;
        }

        public override string ToString()
        {
            return string.Format("UpgradeArtikulCommand: artikulId: {0};",
                artikulId);
        }
    }
}
