using UnityEngine;

namespace CraftyVoxelEngine
{
    /// <summary>
    /// Result of a ray through the grid: the first filled cell (Full), the empty cell in front of
    /// the face the ray entered by (Free), that face (side) and the point where the ray met it.
    /// </summary>
    public struct VoxelRaycastHit
    {
        public bool success;
        public Vector3 Point;
        public float distance;
        public ushort value;
        public byte rotation;
        public byte side;
        public VoxelKey Full;
        public VoxelKey Free;
    }
}
