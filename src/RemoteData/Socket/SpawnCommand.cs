/*
 * Builds the spawn request, which nests the VectorMessage position as its own AMF object under the
 * position key, next to cmd, ts and sig.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class SpawnCommand : RemoteCommand
    {
        private readonly VectorMessage position;

        public SpawnCommand(VectorMessage position)
        {
            this.position = position;
            this.cmd = "spawn";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = GetAmfObject();
            // A null position passes the constructor but throws a NullReferenceException here,
            // when Serialize is called.
            obj.Properties["position"] = position.Serialize();
            obj.Properties["cmd"] = cmd;
            obj.Properties["ts"] = ts;
            obj.Properties["sig"] = sig;
            if (!silent)
                Log.Online(ToString());
            return obj;
        }

        public override string ToString()
        {
            return string.Format("SpawnCommand: position: {0};", position);
        }
    }
}
