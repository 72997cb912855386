using UnityEngine;

namespace CraftyVoxelEngine
{
    public static class VoxelMath
    {
        /// <summary>Faces as VoxelRaycastHit.side numbers them, each the outward normal of the face.</summary>
        public const byte SidePX = 0, SideNX = 1, SidePY = 2, SideNY = 3, SidePZ = 4, SideNZ = 5;

        public static VoxelKey SideNormal(byte side)
        {
            switch (side)
            {
                case SidePX: return new VoxelKey(1, 0, 0);
                case SideNX: return new VoxelKey(-1, 0, 0);
                case SidePY: return new VoxelKey(0, 1, 0);
                case SideNY: return new VoxelKey(0, -1, 0);
                case SidePZ: return new VoxelKey(0, 0, 1);
                default: return new VoxelKey(0, 0, -1);
            }
        }

        /// <summary>
        /// Plain cubes never turn. A model block placed on a wall faces away from it (0..3 for
        /// +Z, +X, -Z, -X); placed on a floor or ceiling it keeps rotation 0.
        /// </summary>
        public static byte RotationLogic(VoxelData data, Vector3 point, byte side)
        {
            if (data.BuildingID == 0) return 0;
            switch (side)
            {
                case SidePX: return 1;
                case SideNZ: return 2;
                case SideNX: return 3;
                default: return 0;
            }
        }
    }
}
