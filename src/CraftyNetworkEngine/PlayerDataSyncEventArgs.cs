/*
 * Event arguments that wrap one player sync message, so that handlers receive it through a
 * standard EventArgs.
 */
using System;
using RemoteData.Socket;

namespace CraftyNetworkEngine
{
	public class PlayerDataSyncEventArgs: EventArgs
	{
		public RemoteData.Socket.PlayerSyncMessage playerSyncMessage;
		
		public PlayerDataSyncEventArgs(RemoteData.Socket.PlayerSyncMessage playerSyncMessage)
		{
			this.playerSyncMessage = playerSyncMessage;
		}
	}
}
