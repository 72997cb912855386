using System.Collections.Generic;
using CraftyVoxelEngine.Content;

namespace CraftyVoxelEngine
{
    /// <summary>
    /// The voxel ids the world knows, read from VoxelContentMap.Voxels on Load.
    /// </summary>
    public class VoxelSettings
    {
        private readonly Dictionary<int, VoxelData> data_ = new Dictionary<int, VoxelData>();

        public void Load()
        {
            data_.Clear();
            if (VoxelContentMap.Voxels == null) return;
            foreach (var entry in VoxelContentMap.Voxels.Values)
            {
                data_[entry.id] = new VoxelData
                {
                    Id = (ushort)entry.id,
                    Durability = entry.durability,
                    DurabilityTypeID = entry.durability_type_id,
                    BuildingID = entry.model_id,
                    // Bit 0 of the logic flags marks a block that reacts to a click.
                    Interactive = BitMath.GetBit(entry.logic_flags, 0)
                };
            }
        }

        /// <summary>
        /// False for the empty value 0 and for ids the table does not have.
        /// </summary>
        public bool GetData(int value, out VoxelData data)
        {
            return data_.TryGetValue(value, out data);
        }
    }
}
