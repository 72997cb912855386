/*
 * Builds the seek request from an integer 3D vector: the constructor copies X, Y and Z out of the
 * IIntVector3, and Serialize writes them under x, y and z with cmd, ts and sig.
 */
using Interlace.Amf;
using UnityEngine;

namespace RemoteData.Socket
{
    public class SeekCommand : RemoteCommand
    {
        private readonly int x;
        private readonly int y;
        private readonly int z;

        public SeekCommand(IIntVector3 vector)
        {
            // The components are copied as ints here, so later changes to the passed vector do not
            // alter what this command sends.
            x = vector.X;
            y = vector.Y;
            z = vector.Z;
            this.cmd = "seek";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = GetAmfObject();
            obj.Properties["x"] = x;
            obj.Properties["y"] = y;
            obj.Properties["z"] = z;
            obj.Properties["cmd"] = cmd;
            obj.Properties["ts"] = ts;
            obj.Properties["sig"] = sig;
            if (!silent)
                Log.Online(ToString());
            return obj;
        }

        public override string ToString()
        {
            return string.Format("SeekCommand: x: {0}; y: {1}; z: {2};", x, y, z);
        }
    }
}
