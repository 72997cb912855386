/*
 * Builds the voxel_create action from the article id, source slot, integer voxel coordinates and
 * rotation. Serialize does not log; ToString gives the text form.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    /// <summary>
    /// Places a voxel of an article, taken from a slot, at a world voxel position; rotation is 0
    /// unless set.
    /// </summary>
    public class VoxelCreateAction : RemoteAction
    {
        private int artikulId;
        private string slotId;
        private int x;
        private int y;
        private int z;
        /// <summary>
        /// Public and read in Serialize, so it can be set at any time before sending; it is passed
        /// on without range checks.
        /// </summary>
        public int rotation;

        /// <summary>
        /// Copies X, Y and Z at construction, so changing position afterwards does not change what
        /// is sent.
        /// </summary>
        public VoxelCreateAction(int artikulId, string slotId, IIntVector3 position)
        {
            this.artikulId = artikulId;
            this.slotId = slotId;
            x = position.X;
            y = position.Y;
            z = position.Z;
            action = "voxel_create";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            obj.Properties["artikul_id"] = artikulId;
            obj.Properties["slot_id"] = slotId;
            obj.Properties["x"] = x;
            obj.Properties["y"] = y;
            obj.Properties["z"] = z;
            obj.Properties["rotation"] = rotation;
            return obj;
        }

        public override string ToString()
        {
            return string.Format("VoxelCreateAction: artikulId: {0}; slotId: {1}; x: {2}; y: {3}; z: {4}; rotation: {5};", artikulId, slotId, x, y, z, rotation);
        }
    }
}
