/*
 * Turns environment changes into server requests over HTTP. Voxel creation and the loot drop, move
 * and take calls each build a Lua action object and pass it to the inherited AddServerAction. Loot
 * creation, voxel destruction (with or without loot) and map sync return at once without queuing
 * anything. The six events are declared, but no code in this class raises them.
 */
using System;
using UnityEngine;

namespace CraftyNetworkEngine
{

    public class HttpEnviromentOnline : HttpActionsOnlineManager, IEnviromentOnline, ISingleton
    {
        #region Events

        public event Action<RemoteMessageEventArgs> SpawnLoot;

        public event Action<RemoteMessageEventArgs> VoxelPacketRecieved;

        public event Action<RemoteMessageEventArgs> ServerDesyncDetected;

        public event Action<RemoteMessageEventArgs> VoxelStatusChanged;

        public event Action<RemoteMessageEventArgs> OnVoxelCreated;

        public event Action<RemoteMessageEventArgs> OnVoxelDestroyed;

        #endregion

        #region Methods

        public void SendCreateLoot(System.UInt16 artikulId, System.Int32 count, Vector3 lootPosition, System.Int32 lootId)
        {
            return;
        }

        public void SendCreateVoxel(CraftyVoxelEngine.VoxelKey globalKey, System.UInt16 articulId, System.String slotName, System.Byte rotation = 0)
        {
            // The voxel key is cast to IIntVector3 so the action carries the global position
            // alongside the article id and slot.
            var action = new RemoteData.Lua.VoxelCreateAction(articulId, slotName, (IIntVector3)globalKey);
            // Rotation is assigned only when nonzero, so the default 0 leaves the action's own
            // rotation value as constructed.
            if (rotation != 0)
                action.rotation = (int)rotation;
            AddServerAction(action);
            return;
        }
        
        public void SendDestroyVoxel(CraftyVoxelEngine.VoxelKey globalKey, System.UInt16 articulId)
        {
            return;
        }
        public void SendDestroyVoxelAndDropLoot(CraftyVoxelEngine.VoxelKey globalKey, System.UInt16 artikulId, Vector3 lootPosition, System.Int32 lootId)
        {
            return;
        }

        public void SendDropLoot(System.String slotId, System.UInt16 artikulId, System.Int32 count, Vector3 lootPosition, System.Int32 lootId)
        {
            // The constructor takes lootId before the position, and the position is split into
            // separate x, y and z floats.
            AddServerAction( new RemoteData.Lua.LootDropAction(slotId, artikulId, count, lootId, lootPosition.x, lootPosition.y, lootPosition.z));
            return;
        }

        public void SendMoveLoot(System.UInt16 artikulId, Vector3 lootPosition, System.Int32 lootId)
        {
            // A move carries no count or slot, only the article id, loot id and new coordinates.
            AddServerAction( new RemoteData.Lua.LootMoveAction(artikulId, lootId, lootPosition.x, lootPosition.y, lootPosition.z) );
            return;
        }

        public void SendSyncMap()
        {
            return;
        }

        public void SendTakeLootAndPutToSlot(System.UInt16 articulId, System.Int32 lootId, System.String slotName, System.Int32 count)
        {
            AddServerAction( new RemoteData.Lua.LootTakeAction(articulId, lootId, slotName, count) );
            return;
        }

        
        #endregion
    }
}
