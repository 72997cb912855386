using System;

namespace CraftyNetworkEngine
{
    /// <summary>
    /// The connection to the game server: connect, init and the player sync.
    /// </summary>
    public interface IConnectionOnline
    {
        event Action Connected;
        event Action InitResponseRecieved;
        event Action<RemoteMessageEventArgs> SyncPlayerResponseRecieved;

        bool AllowPing { get; set; }

        void Connect();
        void Disconnect();
        void SendInit();
        void SendSync();
    }
}
