/*
 * Drives the match connection through the base class's sockets object. Connect opens it to the
 * stored server address, and the Connected event is relayed once the socket is up. SendInit and
 * SendSync send commands whose replies become InitResponseRecieved and SyncPlayerResponseRecieved.
 * Init must run before Connect, because that is where the relay is subscribed.
 */
using System;
using Interlace.Amf;
using RemoteData;
using RemoteData.Socket;

namespace CraftyNetworkEngine.Sockets
{
    /// <summary>
    /// The match connection over the socket: connects to the ip and port that pvp_check or
    /// pvp_entry gave, authorises with init and reads the player sync.
    /// </summary>
    public class SocketsConnectionOnline : SocketsOnlineManagerApi, IConnectionOnline
    {
        public event Action Connected;
        public event Action InitResponseRecieved;
        public event Action<RemoteMessageEventArgs> SyncPlayerResponseRecieved;

        public bool AllowPing { get; set; }

        public override void Init()
        {
            base.Init();
            // Each further Init call attaches HandleConnected once more, and Connected is then
            // raised once per attachment.
            sockets.Connected += HandleConnected;
        }

        private void HandleConnected()
        {
            if (Connected != null)
            {
                Connected();
            }
        }

        public void Connect()
        {
            sockets.Connect(MultiPlayerDataStorage.serverUrl, MultiPlayerDataStorage.serverPort);
        }

        public void Disconnect()
        {
            sockets.Disconnect();
        }

        public void SendInit()
        {
            InitCommand command = new InitCommand(MultiPlayerDataStorage.islandId);
            command.ResponceRecieved += HandleInit;
            Send(command);
        }

        /// <summary>
        /// The reply's content and status are ignored; any reply that reaches this handler counts
        /// as the init answer.
        /// </summary>
        private void HandleInit(AmfObject obj, int status)
        {
            if (InitResponseRecieved != null)
            {
                InitResponseRecieved();
            }
        }

        public void SendSync()
        {
            SyncPlayerCommand command = new SyncPlayerCommand();
            command.ResponceRecieved += HandleSync;
            Send(command);
        }

        private void HandleSync(AmfObject obj, int status)
        {
            PlayerSyncMessage message;
            // A reply that RemoteMessage.TryRead cannot turn into a PlayerSyncMessage raises
            // nothing, so listeners see only readable sync messages.
            if (RemoteMessage.TryRead(obj, out message) && SyncPlayerResponseRecieved != null)
            {
                SyncPlayerResponseRecieved(new RemoteMessageEventArgs(message));
            }
        }
    }
}
