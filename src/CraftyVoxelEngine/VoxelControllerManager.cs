using System;
using System.Collections.Generic;
using SolleTo.Infrastructure;
using UnityEngine;

namespace CraftyVoxelEngine
{
    /// <summary>
    /// Damage dealt to cells. Hits on one cell add up while each comes within the tool's delay of
    /// the one before; a longer pause heals the cell. Once the damage reaches the voxel's
    /// durability the cell is destroyed and whatever was attached to it is hidden.
    /// </summary>
    public class VoxelControllerManager : Singleton
    {
        private class Damage
        {
            public int value;
            public float time;
            public List<GameObject> attached = new List<GameObject>();
        }

        public event Action<VoxelEventArgs> VoxelDestroyed;

        private VoxelEngine voxelEngine_;
        private readonly Dictionary<VoxelKey, Damage> damaged_ = new Dictionary<VoxelKey, Damage>();

        public override void Init()
        {
            SingletonManager.Get(out voxelEngine_);
        }

        public void HitVoxel(VoxelKey key, int damage, float delay, bool projectile)
        {
            if (!voxelEngine_.Manager.GetVoxel(key, out var voxel) || voxel.Value == 0) return;
            if (!voxelEngine_.Settings.GetData(voxel.Value, out var data)) return;

            var state = Get(key);
            if (state.value > 0 && Time.time - state.time > delay) state.value = 0;
            state.value += damage;
            state.time = Time.time;
            if (state.value < data.Durability) return;

            damaged_.Remove(key);
            foreach (var obj in state.attached)
            {
                if (obj != null) obj.SetActive(false);
            }
            VoxelDestroyed?.Invoke(new VoxelEventArgs(0, key, 0, voxel.Value, 0, 0));
        }

        /// <summary>
        /// obj (a projectile stuck in the cell) is hidden when the cell is destroyed.
        /// </summary>
        public void AttachForHide(VoxelKey key, GameObject obj)
        {
            Get(key).attached.Add(obj);
        }

        private Damage Get(VoxelKey key)
        {
            if (!damaged_.TryGetValue(key, out var state))
            {
                state = new Damage();
                damaged_[key] = state;
            }
            return state;
        }

        public override void Dispose()
        {
            damaged_.Clear();
            VoxelDestroyed = null;
        }
    }
}
