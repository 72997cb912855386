/*
 * HTTP form of the connection interface in which only SendSync does work: it sends a sync command
 * with no URL and passes the reply to HandleSync, which keeps it and forwards it to subscribers.
 */
using System;
using CraftyNetworkEngine;
using CraftyNetworkEngine.Sockets;
using RemoteData;
using RemoteData.Lua;

namespace CraftyNetworkEngine
{
	public class HttpConnectionOnline : HttpOnlineManagerApi, IConnectionOnline, ISingleton
	{
		public event System.Action Connected;
		public event System.Action InitResponseRecieved;
		public event System.Action<RemoteMessageEventArgs> SyncPlayerResponseRecieved;

		public RemoteMessage SyncMessage { get; private set; }


		public bool SyncStarted { get; private set; }
		public bool AllowPing { get; set; }

		public void SendHack()
		{
		}

		public void Connect()
		{
		}

		public void Disconnect()
		{
		}

		public void SendInit()
		{
		}

		public void SendSync()
		{
			Send<SyncMessage>(new SyncLuaCommand(1), HandleSync, null);
		}

		private void HandleSync(RemoteMessageEventArgs args)
		{
			// Stored before the event is raised so handlers can already read SyncMessage.
			SyncMessage = args.remoteMessage;
			SyncPlayerResponseRecieved(args);
		}
	}
}
