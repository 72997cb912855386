namespace CraftyVoxelEngine
{
    /// <summary>
    /// What one cell holds: a voxel id (0 is empty) and its rotation.
    /// </summary>
    public struct Voxel
    {
        public ushort Value;
        public byte Rotation;
    }
}
