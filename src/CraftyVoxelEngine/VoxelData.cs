namespace CraftyVoxelEngine
{
    /// <summary>
    /// The rules of one voxel id, taken from its row of the voxels table. Durability 0 marks a
    /// block that cannot be dug; BuildingID is the voxel model of a block that is not a plain cube.
    /// </summary>
    public struct VoxelData
    {
        public ushort Id;
        public int Durability;
        public int DurabilityTypeID;
        public int BuildingID;
        public bool Interactive;
    }
}
