/*
 * Builds the loot_drop action as an AMF object holding the slot, article, count, loot id and
 * position. Unlike the commands, Serialize never logs; ToString supplies the readable form
 * instead.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    /// <summary>
    /// Drops count of an article from a slot as loot lootId at a position.
    /// </summary>
    public class LootDropAction : RemoteAction
    {
        /// <summary>
        /// A string slot id, while lootId and artikulId are ints.
        /// </summary>
        private string slotId;
        private int artikulId;
        /// <summary>
        /// Sent under the key cnt.
        /// </summary>
        private int count;
        private int lootId;
        /// <summary>
        /// The drop position is carried as doubles and passed through unrounded, unlike the int
        /// voxel coordinates in VoxelCreateAction.
        /// </summary>
        private double x;
        private double y;
        private double z;

        public LootDropAction(string slotId, int artikulId, int count, int lootId, double x, double y, double z)
        {
            this.slotId = slotId;
            this.artikulId = artikulId;
            this.count = count;
            this.lootId = lootId;
            this.x = x;
            this.y = y;
            this.z = z;
            action = "loot_drop";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            obj.Properties["slot_id"] = slotId;
            obj.Properties["artikul_id"] = artikulId;
            obj.Properties["cnt"] = count;
            obj.Properties["loot_id"] = lootId;
            obj.Properties["x"] = x;
            obj.Properties["y"] = y;
            obj.Properties["z"] = z;
            return obj;
        }

        public override string ToString()
        {
            return string.Format("LootDropAction: slotId: {0}; artikulId: {1}; count: {2}; lootId: {3}; x: {4}; y: {5}; z: {6};", slotId, artikulId, count, lootId, x, y, z);
        }
    }
}
