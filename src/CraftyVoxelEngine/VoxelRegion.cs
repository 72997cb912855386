namespace CraftyVoxelEngine
{
    /// <summary>
    /// A box of cells, min to max inclusive, with its own dig and build rights.
    /// </summary>
    public class VoxelRegion
    {
        public static readonly VoxelRegion Free = new VoxelRegion { type = RegionType.Free, allowDig = true, allowBuild = true };

        public RegionType type;
        public bool allowDig;
        public bool allowBuild;
        public VoxelKey min;
        public VoxelKey max;

        public bool Contains(VoxelKey key)
        {
            return key.x >= min.x && key.x <= max.x && key.y >= min.y && key.y <= max.y && key.z >= min.z && key.z <= max.z;
        }
    }
}
