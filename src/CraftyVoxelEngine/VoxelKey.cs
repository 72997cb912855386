/*
 * Identifies one voxel cell by integer coordinates, with value equality so keys work in hash sets
 * and dictionaries.
 */
using System;
using UnityEngine;

namespace CraftyVoxelEngine
{
    /// <summary>
    /// Integer cell coordinates of one voxel: the cell (x, y, z) spans x..x+1, y..y+1, z..z+1.
    /// </summary>
    public struct VoxelKey : IIntVector3, IEquatable<VoxelKey>
    {
        /// <summary>
        /// An offset of one cell up: key + KeyPY is the cell above key.
        /// </summary>
        public static readonly VoxelKey KeyPY = new VoxelKey(0, 1, 0);

        public int x;
        public int y;
        public int z;

        public VoxelKey(int x, int y, int z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public VoxelKey(Vector3 position)
        {
            // FloorToInt rounds down, so a point at x = -0.5 lands in cell -1, which spans -1..0,
            // not in cell 0.
            x = Mathf.FloorToInt(position.x);
            y = Mathf.FloorToInt(position.y);
            z = Mathf.FloorToInt(position.z);
        }

        public int X => x;
        public int Y => y;
        public int Z => z;

        public Vector3 ToVector()
        {
            return new Vector3(x, y, z);
        }

        public static VoxelKey operator +(VoxelKey a, VoxelKey b)
        {
            return new VoxelKey(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public bool Equals(VoxelKey other)
        {
            return x == other.x && y == other.y && z == other.z;
        }

        public override bool Equals(object obj)
        {
            return obj is VoxelKey other && Equals(other);
        }

        public override int GetHashCode()
        {
            // Each coordinate is scaled by its own large constant and the results are XORed.
            // Products wrap on overflow in the default unchecked context, and equal keys always
            // hash alike, as Equals needs.
            return (x * 73856093) ^ (y * 19349663) ^ (z * 83492791);
        }

        public override string ToString()
        {
            return string.Format("({0}, {1}, {2})", x, y, z);
        }
    }
}
