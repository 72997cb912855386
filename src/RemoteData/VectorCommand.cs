/*
 * Sends a Vector3 as a vector command. It stores the three float components as doubles and writes
 * them under x, y and z along with the inherited cmd, ts and sig.
 */
namespace RemoteData
{
    using Interlace.Amf;
    using UnityEngine;

    public class VectorCommand : RemoteCommand
    {
        private double x;
        private double y;
        private double z;

        public VectorCommand(Vector3 vector)
        {
            // Widening float to double is exact, so ToVector3 returns the same components that
            // came in.
            this.x = vector.x;
            this.y = vector.y;
            this.z = vector.z;
            this.cmd = "vector";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject amf = base.GetAmfObject();
            amf.Properties["x"] = this.x;
            amf.Properties["y"] = this.y;
            amf.Properties["z"] = this.z;
            amf.Properties["cmd"] = this.cmd;
            amf.Properties["ts"] = this.ts;
            amf.Properties["sig"] = this.sig;
            if (!silent)
            {
                Log.Online(this.ToString(), new object[0]);
            }
            return amf;
        }

        public Vector3 ToVector3()
        {
            // The casts back to float lose nothing for values set by the constructor.
            return new Vector3((float) this.x, (float) this.y, (float) this.z);
        }

        public override string ToString()
        {
            return string.Format("VectorCommand: x: {0}; y: {1}; z: {2};", this.x, this.y, this.z);
        }
    }
}
