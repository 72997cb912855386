/*
 * Builds the buy_hide_voxel request from a voxel id and a count that is sent as cnt.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    /// <summary>
    /// Buys hide-and-seek voxels; count is 1 unless set.
    /// </summary>
    public class BuyHideVoxelLuaCommand : RemoteLuaCommand
    {
        private int voxelId;
        /// <summary>
        /// Public and read only in Serialize, so changing it after construction but before sending
        /// changes what goes out.
        /// </summary>
        public int count;

        public BuyHideVoxelLuaCommand(int voxelId)
        {
            this.voxelId = voxelId;
            count = 1;
            cmd = "buy_hide_voxel";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            obj.Properties["voxel_id"] = voxelId;
            obj.Properties["cnt"] = count;
            if (!silent)
            {
                Log.Online("BuyHideVoxelLuaCommand: voxelId: {0}; count: {1};", voxelId, count);
            }
            return obj;
        }
    }
}
