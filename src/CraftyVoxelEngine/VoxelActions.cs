using System.Collections.Generic;
using UnityEngine;

namespace CraftyVoxelEngine
{
    /// <summary>
    /// Changes cells of the grid and remembers what each changed cell held when the map was loaded,
    /// so that ResetVoxelDiffs can bring the island back.
    /// </summary>
    public class VoxelActions
    {
        private readonly VoxelCore core_;
        private readonly VoxelEvents events_;
        private readonly Dictionary<VoxelKey, Voxel> loaded_ = new Dictionary<VoxelKey, Voxel>();
        private int lastId_;

        public VoxelActions(VoxelCore core, VoxelEvents events)
        {
            core_ = core;
            events_ = events;
        }

        /// <summary>
        /// Sets the cell and returns the id of this change. animate, impulse and delay shape the
        /// renderer's falling-block effect; local tells a change of this player from one the server
        /// reports. Neither alters the grid.
        /// </summary>
        public int SetVoxel(VoxelKey key, ushort value, byte rotation, bool animate, Vector3 impulse, int delay, bool local)
        {
            core_.GetVoxel(key, out var previous);
            if (!loaded_.ContainsKey(key)) loaded_[key] = previous;
            core_.SetVoxel(key, new Voxel { Value = value, Rotation = rotation });
            int id = ++lastId_;
            events_.ReportChanged(new VoxelEventArgs(id, key, value, previous.Value, rotation, 0));
            return id;
        }

        public void ResetVoxelDiffs()
        {
            foreach (var pair in loaded_)
            {
                core_.SetVoxel(pair.Key, pair.Value);
            }
            loaded_.Clear();
        }

        internal void Clear()
        {
            loaded_.Clear();
        }
    }
}
