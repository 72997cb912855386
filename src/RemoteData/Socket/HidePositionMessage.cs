/*
 * Reads where a hider sits: voxel_id, a double-precision x, y and z, and an integer rotation, then
 * logs them unless silent.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    /// <summary>
    /// Where the hider hides: the voxel it poses as, its position and rotation.
    /// </summary>
    public class HidePositionMessage : RemoteMessage
    {
        public int voxelId;
        /// <summary>
        /// Coordinates are doubles here, while LootMessage keeps its position as ints.
        /// </summary>
        public double x;
        public double y;
        public double z;
        public int rotation;

        public override void Deserialize(AmfObject source, bool silent)
        {
            voxelId = GetInt(source, "voxel_id");
            x = GetDouble(source, "x");
            y = GetDouble(source, "y");
            z = GetDouble(source, "z");
            // Rotation alone is passed the true argument, unlike the voxel id and coordinates.
            rotation = GetInt(source, "rotation", true);
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("HidePositionMessage: voxelId: {0}; x: {1}; y: {2}; z: {3}; rotation: {4};", voxelId, x, y, z, rotation);
        }
    }
}
