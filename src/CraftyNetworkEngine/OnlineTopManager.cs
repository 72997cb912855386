/*
 * Tracks the state of the socket connection and drives recovery when that connection fails. The
 * normal path runs from NotConnected to Authorization when the sockets connect, then to Working
 * when the sync-player response arrives. Bad statuses are counted or trigger a reconnect, and
 * closed or failed sockets also call InitReconnect, which schedules SoftReconnect on the Update
 * event. A static 15-second timer limits how long reconnection may take, and if it runs out, or
 * status 601 arrives, the state freezes and a restart dialog appears. SetState is the only place
 * that sets the socket freezed and Idle flags and the ping permission.
 */
using System;
using SolleTo;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Gui;
using EvriNex.Splashes;

namespace CraftyNetworkEngine
{
    public class OnlineTopManager : Singleton
    {
        /// <summary>
        /// Static, so a single timer is shared across all instances; while it runs, a reconnect is
        /// already in progress.
        /// </summary>
        static UnityTimer maxReconnectTimer_;
        IConnectionOnline connectionOnline_;
        IPVPOnline pvpOnline_;
        /// <summary>
        /// Collects bad-status errors; when it raises CriticalAmountReached, a reconnect starts.
        /// </summary>
        GreedyCounter counter_;
        CraftyNetworkEngine.Sockets.SocketsOnlineManager socketsOnlineManager_;
        ConnectionState state_ = ConnectionState.NotConnected;

        public OnlineTopManager()
        {
        }

        public override void Init()
        {
            SingletonManager.Get(out socketsOnlineManager_);
            SingletonManager.Get(out connectionOnline_);
            SingletonManager.Get(out pvpOnline_);

            counter_ = new GreedyCounter(8, 2f);
            counter_.CriticalAmountReached += HandleCriticalAmountReached;

            // SetStateAuthorization removes itself from this event, so this hook covers only the
            // first connection; reconnections are hooked again in SoftReconnect.
            socketsOnlineManager_.Connected += SetStateAuthorization;

            socketsOnlineManager_.BadStatus += HandleBadStatus;
            socketsOnlineManager_.SocketsError += HandleSocketsError;
            socketsOnlineManager_.SocketsClosed += HandleSocketsClosed;
            pvpOnline_.PvpExitSent += HandlePvpExitSent;
            pvpOnline_.InstanceStopped += HandleInstanceStopped;

            Log.Warning("[OnlineTopManager::Init] locations: {0}", Log.GetErrorLocation());

            // Going through SetState resets the socket and ping flags, instead of leaving whatever
            // values they held before.
            SetState(ConnectionState.NotConnected);

            connectionOnline_.SyncPlayerResponseRecieved += SetStateWorking;
        }

        /// <summary>
        /// Moves to Disconnecting without scheduling a reconnect, which also makes a later
        /// InitReconnect call return early.
        /// </summary>
        void HandleInstanceStopped(RemoteMessageEventArgs obj)
        {
            Log.Warning("[OnlineTopManager::HandleInstanceStopped] locations: {0}", Log.GetErrorLocation());
            SetState(ConnectionState.Disconnecting);
        }

        private void HandlePvpExitSent()
        {
            Log.Warning("[OnlineTopManager::HandlePvpExitSent] locations: {0}", Log.GetErrorLocation());

            // Freezing also makes InitReconnect ignore any socket errors that follow.
            SetState(ConnectionState.Freezed);

            if (MultiPlayerDataStorage.gotoNextBattle)
            {
            }
            else
            {
                SolleTo.GameStates.GameStateSwitcher.LoadDefaultState();
            }

        }


        /// <summary>
        /// Returns early while Disconnecting or Freezed, so a burst of errors schedules
        /// SoftReconnect only once.
        /// </summary>
        public void InitReconnect()
        {
            if (state_ == ConnectionState.Disconnecting || state_ == ConnectionState.Freezed)
                return;

            SetState(ConnectionState.Disconnecting);

            Log.Warning("[OnlineTopManager::InitReconnect] locations: {0}", Log.GetErrorLocation());

            var unityEvent = SingletonManager.Get<PermanentUnityEvent>();

            unityEvent.Subscribe(UnityEventType.Update, SoftReconnect, true);
        }


        /// <summary>
        /// The Freezed guard makes this run once per failure. Destroying the timer first keeps it
        /// from firing again, and the dialog waits for the next update, then calls Restart when
        /// confirmed.
        /// </summary>
        void EverythingWentHorriblyWrong()
        {
            if (state_ == ConnectionState.Freezed)
                return;

            SetState(ConnectionState.Freezed);

            DestroyTimer();

            Log.Warning("[OnlineTopManager::EverythingWentHorriblyWrong] locations: {0}", Log.GetErrorLocation());

            string message = Localisations.Get("UI_NeedToReconnectServer");

            var dialogWindowManager = SingletonManager.Get<DialogWindowManager>();


            UnityEvent.OnNextUpdate(() =>
            {
                dialogWindowManager.ShowMessage(message,  Restart, "ok");
            });
      
        }


        /// <summary>
        /// Status 601 freezes the connection in any state; other statuses count only while Working.
        /// The first case group adds an error to the counter, the second is ignored, 1100 and 1101
        /// also add an error, and any other value reconnects at once.
        /// </summary>
        void HandleBadStatus(int status)
        {
            if (status == 601)
            {
                EverythingWentHorriblyWrong();
                return;
            }

            if (state_ == ConnectionState.Working)
            {
                switch (status)
                {
                    case 1205:
                    case 1202:
                    case 1204:
                    case 1206:
                    case 1207:
                        counter_.PushError();
                        break;
                    case 1200:
                    case 1201:
                    case 1203:
                    case 1208:
                        break;
                    default:
                        if (status == 1101 || status == 1100)
                        {
                            counter_.PushError();
                        }
                        else
                        {
                            Log.Warning("terminating connection due uncknown status {0}", status);
                            Log.Warning("[OnlineTopManager::HandleBadStatus] locations: {0}", Log.GetErrorLocation());
                            InitReconnect();
                        }
                        break;
                }
            }
        }

        void HandleCriticalAmountReached()
        {
            Log.Warning("[OnlineTopManager::HandleCriticalAmountReached] locations: {0}", Log.GetErrorLocation());
            InitReconnect();
        }

        void HandleSocketsClosed()
        {
            Log.Warning("[OnlineTopManager::HandleSocketsClosed] locations: {0}", Log.GetErrorLocation());
            InitReconnect();
        }

        void HandleSocketsError(string obj)
        {
            Log.Warning("[OnlineTopManager::HandleSocketsError] locations: {0}", Log.GetErrorLocation());
            InitReconnect();
        }

         void Restart()
        {
            Log.Warning("[OnlineTopManager::Restart] locations: {0}", Log.GetErrorLocation());

            SetState(ConnectionState.Freezed);

            SolleTo.GameStates.GameStateSwitcher.RestartGame();
        }


        /// <summary>
        /// Each call first clears freezed, AllowPing and Idle, then sets only what the new state
        /// needs, so no flag carries over from the previous state. Entering Working also destroys
        /// the reconnect timer, which ends the time limit.
        /// </summary>
        void SetState(ConnectionState state)
        {
            Log.Info("[OnlineTopManager::SetState]: Set connection state {0}, locations: {1}", state, Log.GetErrorLocation());

            state_ = state;
            socketsOnlineManager_.freezed = false;
            connectionOnline_.AllowPing = false;
            socketsOnlineManager_.Idle = false;
            switch (state)
            {
                case ConnectionState.NotConnected:
                    break;
                case ConnectionState.Freezed:
                    socketsOnlineManager_.freezed = true;
                    socketsOnlineManager_.Idle = true;
                    break;
                case ConnectionState.Working:
                    connectionOnline_.AllowPing = true;
                    DestroyTimer();
                    break;
                case ConnectionState.Disconnecting:
                    socketsOnlineManager_.Idle = true;
                    break;
                case ConnectionState.Authorization:
                    break;
            }
        }

        /// <summary>
        /// Authorization is accepted only from NotConnected or Disconnecting; a connection in any
        /// other state is logged as an error.
        /// </summary>
        void SetStateAuthorization()
        {
            Log.Info("[OnlineTopManager::SetStateAuthorization]: locations: {0}", Log.GetErrorLocation());
            socketsOnlineManager_.Connected -= SetStateAuthorization;
            
            if (state_ == ConnectionState.NotConnected || state_ == ConnectionState.Disconnecting)
                SetState(ConnectionState.Authorization);
            else
            {
                Log.Error("Trying to handle Connected during state {0}", state_);
            }
        }

        /// <summary>
        /// Working is entered only from Authorization; a sync response in any other state just logs
        /// a warning.
        /// </summary>
        void SetStateWorking(RemoteMessageEventArgs remoteMessageEventArgs)
        {
            Log.Info("[OnlineTopManager::SetStateWorking]: locations: {0}", Log.GetErrorLocation());
            
            if (state_ == ConnectionState.Authorization)
                SetState(ConnectionState.Working);
            else
            {
                Log.Warning("Trying to handle sync during state {0}", state_);
            }
        }

        /// <summary>
        /// Each attempt hooks Connected and NotConnected on enterPvpManager, so a failed attempt
        /// calls SoftReconnect again.
        /// </summary>
        void SoftReconnect()
        {
            Log.Warning("[OnlineTopManager::SoftReconnect] locations: {0}", Log.GetErrorLocation());

            SetState(ConnectionState.Disconnecting);
            ReconnctManager.SoftReconnect();

            ReconnctManager.enterPvpManager.Connected += SetStateAuthorization;
            ReconnctManager.enterPvpManager.NotConnected += SoftReconnect;

            // Only the first attempt creates the timer, so the 15 second limit covers all retries;
            // if Working is not reached in time, the restart dialog is shown.
            if (maxReconnectTimer_ == null || !maxReconnectTimer_.IsRunning)
            {
                CreateTimer();
                maxReconnectTimer_.Start();
            }
        }

        /// <summary>
        /// Clears any previous timer first, so only one timer at a time is hooked to
        /// EverythingWentHorriblyWrong.
        /// </summary>
        void CreateTimer()
        {
            DestroyTimer();

            maxReconnectTimer_ = new UnityTimer(15f, false, true);
            maxReconnectTimer_.Completeted += EverythingWentHorriblyWrong;
        }

        /// <summary>
        /// Does nothing when there is no timer; setting the field to null lets the next
        /// SoftReconnect create a new timer.
        /// </summary>
        void DestroyTimer()
        {
            if (maxReconnectTimer_ == null)
                return;

            maxReconnectTimer_.Completeted -= EverythingWentHorriblyWrong;
            maxReconnectTimer_.Stop();
            maxReconnectTimer_ = null;
        }
    }
}
