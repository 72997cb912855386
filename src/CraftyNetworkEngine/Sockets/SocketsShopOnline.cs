/*
 * Each Send method builds a command and attaches a callback that turns the reply into a
 * RemoteMessageEventArgs and raises the matching IShopOnline event. HTTP commands go through
 * http_, which Init takes from SingletonManager, with the reply type as the type argument. Socket
 * commands go through the base Send, and Report<T> reads their raw AmfObject into the given type.
 * Init must run before any HTTP send, or http_ is still null.
 */
using System;
using Interlace.Amf;
using RemoteData;
using RemoteData.Lua;
using RemoteData.Socket;
using SelectSlotsKitResponse = RemoteData.Socket.SelectSlotsKitResponse;
using UpgradeArtikulResponse = RemoteData.Socket.UpgradeArtikulResponse;

namespace CraftyNetworkEngine.Sockets
{
    /// <summary>
    /// The shop during a match: upgrades, kit choice and the nickname go over the socket; buying
    /// articles and kits and setting the skin, which the socket has no commands for, go to the Lua
    /// server over HTTP.
    /// </summary>
    public class SocketsShopOnline : SocketsOnlineManagerApi, IShopOnline
    {
        public event Action<RemoteMessageEventArgs> BuyArticulReceived;
        public event Action<RemoteMessageEventArgs> UpgradeArticulReceived;
        public event Action<RemoteMessageEventArgs> BuyHideVoxelReceived;
        public event Action<RemoteMessageEventArgs> AdViewReceived;
        public event Action<RemoteMessageEventArgs> BuyEnergyReceived;
        public event Action<RemoteMessageEventArgs> BuyPromptsReceived;
        public event Action<RemoteMessageEventArgs> BuySkinReceived;
        public event Action<RemoteMessageEventArgs> SkinUpdated;
        public event Action<RemoteMessageEventArgs> NickUpdated;
        public event Action<RemoteMessageEventArgs> SelectKitResponseReceived;
        public event Action<RemoteMessageEventArgs> BuySlotsKitResponseReceived;

        private HttpOnlineManager http_;

        public override void Init()
        {
            base.Init();
            SingletonManager.Get(out http_);
        }

        public void SendBuyArtikul(int articulId, int artikulCnt, int swap)
        {
            // The event field is read when the callback runs, not when the request is sent, so a
            // listener that subscribes before the reply arrives still receives it.
            http_.Send<RemoteData.Lua.BuyArtikulResponse>(new BuyArtikulLuaCommand(articulId, artikulCnt, swap), args => Report(BuyArticulReceived, args));
        }

        public void SendBuyKit()
        {
            http_.Send<BuySlotsKitResponse>(new BuySlotsKitLuaCommand(), args => Report(BuySlotsKitResponseReceived, args));
        }

        public void SendBuySkin(int skinId)
        {
            http_.Send<RemoteData.Lua.BuySkinResponse>(new BuySkinLuaCommand(skinId), args => Report(BuySkinReceived, args));
        }

        public void SendSetSkin(int skinId)
        {
            // The reply is read only as a plain RemoteMessage, as SendSetNickname does over the
            // socket.
            http_.Send<RemoteMessage>(new SetSkinLuaCommand(skinId), args => Report(SkinUpdated, args));
        }

        public void SendUpgradeArtikul(int articulId)
        {
            UpgradeArtikulCommand command = new UpgradeArtikulCommand(articulId);
            // The reply status is ignored; the callback runs for whatever reply the socket layer
            // passes to ResponceRecieved.
            command.ResponceRecieved += (obj, status) => Report<UpgradeArtikulResponse>(UpgradeArticulReceived, obj);
            Send(command);
        }

        public void SendSelectKit(int kitId)
        {
            SelectSlotsKitCommand command = new SelectSlotsKitCommand(kitId);
            command.ResponceRecieved += (obj, status) => Report<SelectSlotsKitResponse>(SelectKitResponseReceived, obj);
            Send(command);
        }

        public void SendSetNickname(string nickname)
        {
            SetNameCommand command = new SetNameCommand(nickname);
            command.ResponceRecieved += (obj, status) => Report<RemoteMessage>(NickUpdated, obj);
            Send(command);
        }

        /// <summary>
        /// Reads obj as T with RemoteMessage.TryRead and raises only on success, so an unreadable
        /// reply produces no event and no error.
        /// </summary>
        private static void Report<T>(Action<RemoteMessageEventArgs> handler, AmfObject obj) where T : RemoteMessage, new()
        {
            T message;
            if (RemoteMessage.TryRead(obj, out message))
            {
                Report(handler, new RemoteMessageEventArgs(message));
            }
        }

        /// <summary>
        /// Nothing is raised when the event has no subscribers, and the message is dropped.
        /// </summary>
        private static void Report(Action<RemoteMessageEventArgs> handler, RemoteMessageEventArgs args)
        {
            if (handler != null)
            {
                handler(args);
            }
        }
    }
}
