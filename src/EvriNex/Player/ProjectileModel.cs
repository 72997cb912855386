using CraftyVoxelEngine;
using UnityEngine;

namespace EvriNex.Player
{
    /// <summary>
    /// Where one shot went: what it hit, the point, the voxel or object hit.
    /// </summary>
    public class ProjectileModel
    {
        public ProjectileType type;
        public Vector3 target;
        public ushort voxelValue;
        public VoxelKey? targetKey;
        public Transform parent;
    }
}
