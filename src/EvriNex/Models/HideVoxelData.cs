using HideNSeek;

namespace EvriNex.Models
{
    /// <summary>
    /// A voxel the player can hide as in hide-and-seek, and how many of it the player owns.
    /// </summary>
    public class HideVoxelData
    {
        public HideVoxelsEntries entry;
        public int count;
    }
}
