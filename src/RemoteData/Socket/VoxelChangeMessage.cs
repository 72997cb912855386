/*
 * Reads the integer x, y and z coordinates of one voxel from an AMF object and logs them unless
 * silent is set.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    /// <summary>
    /// A voxel the projectile destroyed.
    /// </summary>
    public class VoxelChangeMessage : RemoteMessage
    {
        public int x;
        public int y;
        public int z;

        public override void Deserialize(AmfObject source, bool silent)
        {
            x = GetInt(source, "x");
            y = GetInt(source, "y");
            z = GetInt(source, "z");
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            // Example: for the voxel (3, 0, -2) this gives "VoxelChangeMessage: x: 3; y: 0; z:
            // -2;".
            return string.Format("VoxelChangeMessage: x: {0}; y: {1}; z: {2};", x, y, z);
        }
    }
}
