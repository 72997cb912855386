/*
 * Declares world-changing sends that return nothing, such as placing a voxel or moving loot. Their
 * outcomes arrive only through events, and voxel creation, voxel destruction and loot spawning
 * each have their own event.
 */
using System;
using CraftyVoxelEngine;
using UnityEngine;

namespace CraftyNetworkEngine
{
    /// <summary>
    /// World requests: voxels and loot.
    /// </summary>
    public interface IEnviromentOnline
    {
        event Action<RemoteMessageEventArgs> SpawnLoot;
        event Action<RemoteMessageEventArgs> OnVoxelCreated;
        event Action<RemoteMessageEventArgs> OnVoxelDestroyed;

        void SendCreateVoxel(VoxelKey globalKey, ushort articulId, string slotName, byte rotation = 0);
        /// <summary>
        /// Destroying a voxel and dropping its loot go as one request, with the loot position and
        /// id chosen by the caller.
        /// </summary>
        void SendDestroyVoxelAndDropLoot(VoxelKey globalKey, ushort artikulId, Vector3 lootPosition, int lootId);
        void SendDropLoot(string slotId, ushort artikulId, int count, Vector3 lootPosition, int lootId);
        void SendMoveLoot(ushort artikulId, Vector3 lootPosition, int lootId);
        void SendTakeLootAndPutToSlot(ushort articulId, int lootId, string slotName, int count);
    }
}
