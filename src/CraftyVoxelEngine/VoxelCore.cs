using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CraftyNetworkEngine;
using UnityEngine;

namespace CraftyVoxelEngine
{
    /// <summary>
    /// The voxel grid of the loaded island: cells by key, access regions, rays through the cells.
    /// Load reads the island map text, line by line: "size S", "chunk x y z values [rotations]" (values and rotations are the base64
    /// records ReadChunkByteString reads, index = (ly * S + lz) * S + lx inside the chunk whose
    /// first cell is x, y, z) and "region free|island x1 y1 z1 x2 y2 z2 dig build".
    /// </summary>
    public class VoxelCore : IDisposable
    {
        private readonly Dictionary<VoxelKey, Voxel> voxels_ = new Dictionary<VoxelKey, Voxel>();
        private readonly List<VoxelRegion> regions_ = new List<VoxelRegion>();
        private VoxelKey min_;
        private VoxelKey max_;

        /// <summary>
        /// The grid works on the calling thread, so no work is ever pending.
        /// </summary>
        public bool isFinished => true;

        public bool Loaded { get; private set; }

        public void Load(string map)
        {
            Dispose();
            int size = 16;
            bool any = false;
            foreach (var raw in new StringReader(map ?? string.Empty).ReadToEnd().Split('\n'))
            {
                var f = raw.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length == 0 || f[0].StartsWith("#")) continue;
                switch (f[0])
                {
                    case "size":
                        size = int.Parse(f[1]);
                        break;
                    case "chunk":
                        var origin = new VoxelKey(int.Parse(f[1]), int.Parse(f[2]), int.Parse(f[3]));
                        var last = origin + new VoxelKey(size - 1, size - 1, size - 1);
                        min_ = any ? Min(min_, origin) : origin;
                        max_ = any ? Max(max_, last) : last;
                        any = true;
                        ReadChunk(origin, size, f[4], f.Length > 5 ? f[5] : null);
                        break;
                    case "region":
                        regions_.Add(new VoxelRegion
                        {
                            type = f[1] == "island" ? RegionType.Island : RegionType.Free,
                            min = new VoxelKey(int.Parse(f[2]), int.Parse(f[3]), int.Parse(f[4])),
                            max = new VoxelKey(int.Parse(f[5]), int.Parse(f[6]), int.Parse(f[7])),
                            allowDig = f[8] == "1",
                            allowBuild = f[9] == "1"
                        });
                        break;
                }
            }
            Loaded = true;
        }

        private void ReadChunk(VoxelKey origin, int size, string values, string rotations)
        {
            ReadChunkByteString.valuesCache.Clear();
            ReadChunkByteString.ReadValues(ByteString(values));
            if (!string.IsNullOrEmpty(rotations) && rotations != "-")
                ReadChunkByteString.ReadRotation(ByteString(rotations));
            foreach (var cell in ReadChunkByteString.valuesCache.Values)
            {
                if (cell.value == 0) continue;
                int i = cell.index3D;
                var key = origin + new VoxelKey(i % size, i / (size * size), i / size % size);
                voxels_[key] = new Voxel { Value = cell.value, Rotation = cell.rotation };
            }
            ReadChunkByteString.valuesCache.Clear();
        }

        /// <summary>
        /// The map carries the records in base64; the diff reader takes one byte per character.
        /// </summary>
        private static string ByteString(string base64)
        {
            return Encoding.Latin1.GetString(Convert.FromBase64String(base64));
        }

        private static VoxelKey Min(VoxelKey a, VoxelKey b)
        {
            return new VoxelKey(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
        }

        private static VoxelKey Max(VoxelKey a, VoxelKey b)
        {
            return new VoxelKey(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
        }

        /// <summary>
        /// False outside the loaded chunks; inside, an empty cell gives value 0.
        /// </summary>
        public bool GetVoxel(VoxelKey key, out Voxel voxel)
        {
            voxels_.TryGetValue(key, out voxel);
            return Loaded && key.x >= min_.x && key.x <= max_.x && key.y >= min_.y && key.y <= max_.y
                && key.z >= min_.z && key.z <= max_.z;
        }

        public void SetVoxel(VoxelKey key, Voxel voxel)
        {
            if (voxel.Value == 0)
                voxels_.Remove(key);
            else
                voxels_[key] = voxel;
        }

        /// <summary>
        /// The first region of the map that holds the key; cells outside all of them are free.
        /// </summary>
        public VoxelRegion GetRegion(VoxelKey key)
        {
            for (int i = 0; i < regions_.Count; i++)
            {
                if (regions_[i].Contains(key)) return regions_[i];
            }
            return VoxelRegion.Free;
        }

        /// <summary>
        /// Walks the ray cell by cell (each step crosses the nearest cell face) and stops at the first
        /// filled cell within distance. A ray starting inside a filled cell hits it with Free the
        /// same cell. solidOnly is what the callers pass; every filled cell is solid here.
        /// </summary>
        public VoxelRaycastHit RayCast(Vector3 origin, Vector3 direction, float distance, bool solidOnly)
        {
            var hit = new VoxelRaycastHit();
            if (direction == Vector3.zero) return hit;
            var d = direction.normalized;
            var key = new VoxelKey(origin);
            var previous = key;
            int sx = Math.Sign(d.x), sy = Math.Sign(d.y), sz = Math.Sign(d.z);
            float tx = Boundary(origin.x, key.x, sx, d.x), ty = Boundary(origin.y, key.y, sy, d.y), tz = Boundary(origin.z, key.z, sz, d.z);
            float dx = sx != 0 ? 1f / Math.Abs(d.x) : float.PositiveInfinity;
            float dy = sy != 0 ? 1f / Math.Abs(d.y) : float.PositiveInfinity;
            float dz = sz != 0 ? 1f / Math.Abs(d.z) : float.PositiveInfinity;
            float t = 0f;
            byte side = VoxelMath.SidePY;
            while (t <= distance)
            {
                if (voxels_.TryGetValue(key, out var voxel))
                {
                    hit.success = true;
                    hit.Point = origin + d * t;
                    hit.distance = t;
                    hit.value = voxel.Value;
                    hit.rotation = voxel.Rotation;
                    hit.side = side;
                    hit.Full = key;
                    hit.Free = previous;
                    return hit;
                }
                previous = key;
                if (tx <= ty && tx <= tz)
                {
                    key.x += sx; t = tx; tx += dx; side = sx > 0 ? VoxelMath.SideNX : VoxelMath.SidePX;
                }
                else if (ty <= tz)
                {
                    key.y += sy; t = ty; ty += dy; side = sy > 0 ? VoxelMath.SideNY : VoxelMath.SidePY;
                }
                else
                {
                    key.z += sz; t = tz; tz += dz; side = sz > 0 ? VoxelMath.SideNZ : VoxelMath.SidePZ;
                }
            }
            return hit;
        }

        private static float Boundary(float origin, int cell, int step, float d)
        {
            if (step == 0) return float.PositiveInfinity;
            return (step > 0 ? cell + 1 - origin : origin - cell) / Math.Abs(d);
        }

        public void Dispose()
        {
            voxels_.Clear();
            regions_.Clear();
            Loaded = false;
        }
    }
}
