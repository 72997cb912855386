using System;
using CraftyVoxelEngine;
using Interlace.Amf;
using RemoteData;
using RemoteData.Socket;
using UnityEngine;

namespace CraftyNetworkEngine.Sockets
{
    /// <summary>
    /// The world during a match: destroying a voxel goes over the socket as a voxel command, and
    /// its reply (the loot it dropped) raises OnVoxelDestroyed and SpawnLoot. A match has no
    /// block building nor loot drop, move or take: the socket has no commands for them, so they
    /// are not sent.
    /// </summary>
    public class SocketsEnviromentOnline : SocketsOnlineManagerApi, IEnviromentOnline
    {
        public event Action<RemoteMessageEventArgs> SpawnLoot;
        public event Action<RemoteMessageEventArgs> OnVoxelCreated;
        public event Action<RemoteMessageEventArgs> OnVoxelDestroyed;

        public void SendDestroyVoxelAndDropLoot(VoxelKey globalKey, ushort artikulId, Vector3 lootPosition, int lootId)
        {
            VoxelCommand command = new VoxelCommand((IIntVector3)globalKey);
            command.ResponceRecieved += HandleVoxelDestroyed;
            Send(command);
        }

        private void HandleVoxelDestroyed(AmfObject obj, int status)
        {
            VoxelDestroyResponse message;
            if (!RemoteMessage.TryRead(obj, out message))
            {
                return;
            }
            RemoteMessageEventArgs args = new RemoteMessageEventArgs(message);
            if (OnVoxelDestroyed != null)
            {
                OnVoxelDestroyed(args);
            }
            if (SpawnLoot != null)
            {
                SpawnLoot(args);
            }
        }

        public void SendCreateVoxel(VoxelKey globalKey, ushort articulId, string slotName, byte rotation = 0)
        {
        }

        public void SendDropLoot(string slotId, ushort artikulId, int count, Vector3 lootPosition, int lootId)
        {
        }

        public void SendMoveLoot(ushort artikulId, Vector3 lootPosition, int lootId)
        {
        }

        public void SendTakeLootAndPutToSlot(ushort articulId, int lootId, string slotName, int count)
        {
        }
    }
}
