/*
 * Performs a soft reconnect by dropping the socket connection. If a queue manager exists and its
 * default queue still has tasks, it reloads the whole game state; otherwise it re-authorises with
 * the PvP server behind a connecting splash. That path finishes through a chain of one-shot
 * handlers: the authorisation manager's entered-server event starts socket connection and PvP
 * entry, and the next sync-player response refreshes the active slot and hides the splash. Static
 * fields carry the socket and authorisation objects between these steps.
 */
using SolleTo.GameStates;
using SolleTo.Infrastructure;
using EvriNex.Managers;
using EvriNex.Splashes;
using CraftyNetworkEngine.Sockets;
using DG.Tweening;
using UnityEngine;

namespace CraftyNetworkEngine {
    public class ReconnctManager {

        private static SplashScreenManager splash_;
        private static IConnectionOnline sockets_;
        private static AuthorisationManager manger_;

        public static EnterPvpManager enterPvpManager;

        public static void SoftReconnect() {

            enterPvpManager = new EnterPvpManager();

            SingletonManager.Get<IConnectionOnline>(out sockets_);

            if(DataStorage.isAdmin)
                SolleTo.Infrastructure.MessageBroadcaster.ReportInfo("Reconnecting...");

            sockets_.Disconnect();

            QueueManager queueManager;

            SingletonManager.TryGet(out queueManager);

            // A missing queue manager is treated like an empty queue, so the re-authorisation path
            // runs; only pending tasks force the full state reload.
            if(queueManager == null || queueManager.DefaultQueue.TaskCount == 0) {

                SingletonManager.Get<SplashScreenManager>(out splash_);

                splash_.ShowConnecting();

                manger_ = new AuthorisationManager();

                manger_.UserEnteredPvpServer += HandleUserEnteredPvpServer;

                manger_.SoftPvpReconnect();

            } else {

                GameStateSwitcher.ReloadGameState();

            }

        }

        private static void HandleUserEnteredPvpServer() {

            // Unsubscribing first makes this handler run once per reconnect, so repeated
            // reconnects do not stack callbacks on the same manager.
            manger_.UserEnteredPvpServer -= HandleUserEnteredPvpServer;

            // Subscribed before PvP entry starts, so the handler is already attached when the sync
            // response arrives.
            sockets_.SyncPlayerResponseRecieved += HandleSocketsSyncPlayerResponseRecieved;

            enterPvpManager.ConnectSocketsAndEnterPvp();

        }

        private static void HandleSocketsSyncPlayerResponseRecieved(RemoteMessageEventArgs obj) {

            sockets_.SyncPlayerResponseRecieved -= HandleSocketsSyncPlayerResponseRecieved;

            var slm = SingletonManager.Get<SlotManager>();

            slm.ActiveSlotChanged();

            SplashScreenManager splash;

            SingletonManager.Get(out splash);

            splash.HideConnecting();
            splash.HideScreen();

        }

    }
}
