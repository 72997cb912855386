using System;
using System.Collections.Generic;
using CraftyVoxelEngine;
using SolleTo.Infrastructure;
using UnityEngine;

namespace EvriNex.Managers
{
    /// <summary>
    /// One item lying in the world. sourceVoxelGlobalKey is the dug cell it dropped from; idFrom
    /// the slot it was thrown from.
    /// </summary>
    public class LootItem
    {
        public int Id;
        public ushort articulId;
        public int count;
        public int wear;
        public string idFrom;
        public bool isTemp;
        public bool spawnFromCraft;
        public bool spawnForUnet;
        public VoxelKey? sourceVoxelGlobalKey;
        public GameObject GameObject;

        public void Destroy()
        {
            if (GameObject != null) UnityEngine.Object.Destroy(GameObject);
            GameObject = null;
        }
    }

    /// <summary>
    /// The loot of the world (its event types are in LootManager.cs). Spawned loot falls onto the
    /// first filled cell under it, again whenever the cell it rests on is dug (MoveLoot), and is
    /// taken when the player's eyes (the first-person camera) come within pickupDistance
    /// (TakeLoot). Every change is reported through LootStatusChanged.
    /// </summary>
    public class LootManager : IDisposable
    {
        public event EventHandler<LootEventArgs> LootStatusChanged;

        public float pickupDistance = 2f;

        private readonly Dictionary<int, LootItem> loot_ = new Dictionary<int, LootItem>();
        private readonly UnityEvent unityEvent_;
        private readonly VoxelEngine voxelEngine_;
        private int lastId_;

        /// <summary>
        /// unet: the loot of a UNet match, which this game does not play; kept for the caller.
        /// </summary>
        public LootManager(bool unet)
        {
            SingletonManager.Get(out unityEvent_);
            SingletonManager.TryGet(out voxelEngine_);
            unityEvent_.Subscribe(UnityEventType.Update, UnityUpdate);
        }

        public LootItem SpawnLoot(ushort articulId, Vector3 position, string idFrom = null, VoxelKey? sourceVoxelGlobalKey = null,
            int count = 1, bool spawnFromCraft = false, bool spawnForUnet = false, int wear = 0, bool isTemp = false, int? lootId = null)
        {
            var loot = new LootItem
            {
                Id = lootId ?? ++lastId_,
                articulId = articulId,
                count = count,
                wear = wear,
                idFrom = idFrom,
                isTemp = isTemp,
                spawnFromCraft = spawnFromCraft,
                spawnForUnet = spawnForUnet,
                sourceVoxelGlobalKey = sourceVoxelGlobalKey,
                GameObject = new GameObject("Loot " + articulId)
            };
            loot.GameObject.transform.position = RestingPlace(position);
            loot_[loot.Id] = loot;
            Report(LootEventType.Spawned, loot);
            return loot;
        }

        /// <summary>
        /// Loot rests in the centre of the first empty cell above a filled one, down from where it
        /// is; over nothing (outside the map) it stays.
        /// </summary>
        private Vector3 RestingPlace(Vector3 position)
        {
            if (voxelEngine_ == null) return position;
            var key = new VoxelKey(position);
            while (voxelEngine_.Manager.GetVoxel(key + new VoxelKey(0, -1, 0), out var below))
            {
                if (below.Value != 0)
                    return new Vector3(position.x, key.y + 0.5f, position.z);
                key = key + new VoxelKey(0, -1, 0);
            }
            return position;
        }

        private void UnityUpdate()
        {
            var items = new List<LootItem>(loot_.Values);
            foreach (var loot in items)
            {
                if (loot.GameObject == null || !loot.GameObject.activeSelf) continue;
                var position = loot.GameObject.transform.position;
                var rest = RestingPlace(position);
                if (rest != position)
                {
                    loot.GameObject.transform.position = rest;
                    Report(LootEventType.MoveLoot, loot);
                }
                var camera = Camera.main;
                if (camera != null && Vector3.Distance(camera.transform.position, rest) <= pickupDistance)
                {
                    TakeLoot(loot);
                }
            }
        }

        /// <summary>
        /// Reports the take while the item still stands in the world, then removes it.
        /// </summary>
        public void TakeLoot(LootItem loot)
        {
            Report(LootEventType.TakeLoot, loot);
            loot_.Remove(loot.Id);
            loot.Destroy();
        }

        private void Report(LootEventType type, LootItem loot)
        {
            LootStatusChanged?.Invoke(this, new LootEventArgs(type) { loot = loot, itemPosition = loot.GameObject.transform.position });
        }

        public void Dispose()
        {
            unityEvent_.Unsubscribe(UnityEventType.Update, UnityUpdate);
            foreach (var loot in loot_.Values)
            {
                loot.Destroy();
            }
            loot_.Clear();
            LootStatusChanged = null;
        }
    }
}
