/*
 * Describes one voxel by integer x, y and z copied from an IIntVector3; ProjectileHitCommand holds
 * an array of these and hands it to GetAmfArray for its voxels key.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class VoxelCommand : RemoteCommand
    {
        private readonly int x;
        private readonly int y;
        private readonly int z;

        public VoxelCommand(IIntVector3 vector)
        {
            x = vector.X;
            y = vector.Y;
            z = vector.Z;
            // Each voxel's own Serialize also writes cmd set to voxel, plus ts and sig, next to
            // its coordinates.
            this.cmd = "voxel";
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
            return string.Format("VoxelCommand: x: {0}; y: {1}; z: {2};", x, y, z);
        }
    }
}
