/*
 * Builds the projectile_hit request: the constructor captures the hit id, the impact point as
 * three doubles, the hit voxels, the target ids and the sniper mode. Serialize writes them into
 * the AMF object from GetAmfObject together with cmd, ts and sig. The voxel and target arrays go
 * through GetAmfArray, and ToString lists both arrays one item per indented line.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class ProjectileHitCommand : RemoteCommand
    {
        private readonly int id;
        private readonly double pointX;
        private readonly double pointY;
        private readonly double pointZ;
        private readonly VoxelCommand[] voxels;
        private readonly string[] targets;
        private readonly int sniperMode;

        public ProjectileHitCommand(int id, double pointX, double pointY, double pointZ, VoxelCommand[] voxels, string[] targets, int sniperMode)
        {
            this.id = id;
            this.pointX = pointX;
            this.pointY = pointY;
            this.pointZ = pointZ;
            this.voxels = voxels;
            this.targets = targets;
            this.sniperMode = sniperMode;
            // Serialize copies this value into the cmd key of the outgoing object.
            this.cmd = "projectile_hit";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = GetAmfObject();
            obj.Properties["id"] = id;
            obj.Properties["point_x"] = pointX;
            obj.Properties["point_y"] = pointY;
            obj.Properties["point_z"] = pointZ;
            // Each VoxelCommand in this array is itself a RemoteCommand that carries its own x, y
            // and z.
            obj.Properties["voxels"] = GetAmfArray(voxels);
            obj.Properties["targets"] = GetAmfArray(targets);
            obj.Properties["sniper_mode"] = sniperMode;
            obj.Properties["cmd"] = cmd;
            obj.Properties["ts"] = ts;
            obj.Properties["sig"] = sig;
            if (!silent)
                Log.Online(ToString());
            return obj;
        }

        public override string ToString()
        {
            return string.Format("ProjectileHitCommand: id: {0}; pointX: {1}; pointY: {2}; pointZ: {3}; sniperMode: {4};\n voxels: {5}\n targets: {6}",
                id, pointX, pointY, pointZ, sniperMode, SolleTo.Utils.ArrayUtils.ArrayToString(voxels, "\n\t"),
                SolleTo.Utils.ArrayUtils.ArrayToString(targets, "\n\t"));
        }
    }
}
