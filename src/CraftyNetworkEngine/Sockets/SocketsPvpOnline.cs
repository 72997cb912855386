/*
 * Links a PvP match to a socket server. Outgoing actions (hits, projectile shots and hits, death,
 * ready, consumables, capture points, exit, instance sync, battle stats) are sent as commands.
 * Server-pushed payloads arrive through HandleCommand, and replies arrive through per-command
 * response callbacks. Each payload is read into a typed message, passed to a matching event and
 * then freed. Init wires the socket dispatch, the player manager, the connection and the Unity
 * Update subscription. After that, UnityUpdate drives two timers: one sends the local player's
 * position every network step, the other sends sync state every second. Both sends stay off until
 * the connection reports its player sync.
 */
#region

using System;
using System.Collections.Generic;
using SolleTo.Infrastructure;
using EvriNex.Models;
using EvriNex.Player;
using SolleTo.Utils;
using RemoteData;
using RemoteData.Socket;
using UnityEngine;
using ConsumableUseResponse = RemoteData.Socket.ConsumableUseResponse;
using Extensions;
using Game;
using Interlace.Amf;

#endregion

namespace CraftyNetworkEngine.Sockets
{
    public class SocketsPvpOnline : SocketsOnlineManagerApi, IPVPOnline, ISingleton
    {
        #region member data

        /// <summary>
        /// Converts seconds to the integer time sent with each position update. For example,
        /// 12.3456 seconds since level load gives (int)12345.6 = 12345.
        /// </summary>
        public const int STATUS_TIME_RATIO = 1000;

        /// <summary>
        /// Set by ResyncInstance. Cleared either by HandleSyncInstance or by the no-response
        /// callback set up in SendSyncInstance.
        /// </summary>
        private bool isInstanceResyncing_;
        /// <summary>
        /// Next Time.time at which NetworkUpdate runs. UnityUpdate advances it by a fixed step
        /// instead of resetting it from the current time.
        /// </summary>
        private float nextUpdateTime_;
        /// <summary>
        /// Starts at 0, so the first Update after Init runs the one-second tick at once.
        /// </summary>
        private float nextUpdateSecondTime_;
        /// <summary>
        /// Time of the last players_update. Until one arrives it stays 0, so the five-second
        /// silence check in NetworkUpdate measures from game start.
        /// </summary>
        private float lastServerUpdateTime_;

        private MyPlayerManager myPlayerManager_;
        private IConnectionOnline connectionOnline_;

        /// <summary>
        /// One command object is reused for every position send. SendMyPlayerPosition overwrites
        /// its fields each time instead of building a new command.
        /// </summary>
        private PlayerStateCommand cachedPlayerStateCommand_;

        /// <summary>
        /// Reused for every sync-state send. Its response handler is attached once in Init, so
        /// every reply goes to HandlePlayerSyncStateResponseRecieved.
        /// </summary>
        private PlayerSyncStateCommand cachedPlayerSyncStateCommand_;
        /// <summary>
        /// Shared gate for the position and sync sends. It turns true when the connection reports a
        /// player sync response and false as soon as SendExitPVP is called.
        /// </summary>
        private bool allowPlayerStateSend_;

        #endregion

        #region public events

        public event Action<RemoteMessageEventArgs> SyncInstance;
        public event Action<RemoteMessageEventArgs> ActorsStatusChanged;
        public event Action<RemoteMessageEventArgs> BattleStatsReceived;

        /// <summary>
        /// For incoming hits, the high-priority event fires before the low-priority one with the
        /// same args. For hit responses, the low-priority event is deferred to the next Unity
        /// update.
        /// </summary>
        public event Action<RemoteMessageEventArgs> HitReceivedLowPriority;
        public event Action<RemoteMessageEventArgs> HitReceivedHighPriority;
        public event Action<RemoteMessageEventArgs> HitResponseReceivedLowPriority;
        public event Action<RemoteMessageEventArgs> HitResponseReceivedHighPriority;
        public event Action<RemoteMessageEventArgs> ProjectileShotResponseReceived;
        public event Action<RemoteMessageEventArgs> ProjectileShotReceived;
        public event Action<RemoteMessageEventArgs> ProjectileHitResponseReceived;
        public event Action<RemoteMessageEventArgs> ProjectileHitResponseReceivedLowPriority;
        public event Action<RemoteMessageEventArgs> ProjectileHitReceived;
        public event Action<RemoteMessageEventArgs> ProjectileHitReceivedLowPriority;
        public event Action<RemoteMessageEventArgs> PlayerExit;
        public event Action<RemoteMessageEventArgs> PlayerIn;
        public event Action<RemoteMessageEventArgs> PlayerSpawn;

        public event Action<RemoteMessageEventArgs> ReadyResponseReceived;

        public event Action<RemoteMessageEventArgs> InstanceStopped;
        public event Action<RemoteMessageEventArgs> InstanceResultsRecieved;
        public event Action<RemoteMessageEventArgs> StartStageReceived;
        public event Action<RemoteMessageEventArgs> SkinChangeReceived;
        public event Action<RemoteMessageEventArgs> PlayerSideChangeReceived;
        public event Action<RemoteMessageEventArgs> DeathReceived;
        public event Action<RemoteMessageEventArgs> DeathResponseReceived;
        /// <summary>
        /// Raised after an exit request, whether or not the server answers it.
        /// </summary>
        public event Action PvpExitSent;

        public event Action<RemoteMessageEventArgs> ConsumableUseResponseReceived;
        public event Action<RemoteMessageEventArgs> ConsumableUseReceived;

        public event Action<RemoteMessageEventArgs> PlayerSyncStateResponseReceived;
        public event Action<RemoteMessageEventArgs> PlayerSyncStateReceived;

        public event Action<RemoteMessageEventArgs> CapturePointEnterResponseReceived;
        public event Action<RemoteMessageEventArgs> CapturePointsChangeReceived;

        #endregion

        public SocketsPvpOnline()
        {
        }

        /// <summary>
        /// The first network step is scheduled one updateRateNetwork interval after Init, so no
        /// position is sent before then.
        /// </summary>
        public override void Init()
        {
            base.Init();
            sockets.CommandRecieved += HandleCommand;

            SingletonManager.Get(out myPlayerManager_);
            SingletonManager.Get(out connectionOnline_);

            nextUpdateTime_ = Time.time + DataStorage.updateRateNetwork;

            UnityEvent unityEvent = SingletonManager.Get<UnityEvent>();
            unityEvent.Subscribe(UnityEventType.Update, UnityUpdate);

            connectionOnline_.SyncPlayerResponseRecieved += HandleSyncPlayerResponseRecieved;

            // Built with empty vectors and zero action and time; SendMyPlayerPosition fills these
            // before every send.
            cachedPlayerStateCommand_ = new PlayerStateCommand(new VectorMessage(), new VectorMessage(), 0, 0);
            cachedPlayerSyncStateCommand_ = new PlayerSyncStateCommand();
            // Subscribing here, once, is enough because the same command object is sent again
            // every second.
            cachedPlayerSyncStateCommand_.ResponceRecieved += HandlePlayerSyncStateResponseRecieved;
        }

        /// <summary>
        /// Opens the gate for position and sync sends once the connection has completed its player
        /// sync; the message content is not used.
        /// </summary>
        private void HandleSyncPlayerResponseRecieved(RemoteMessageEventArgs obj)
        {
            allowPlayerStateSend_ = true;
        }

        #region handle incoming messages

        /// <summary>
        /// Nothing is raised when there are no subscribers or the payload does not parse. In that
        /// case no message was read, so nothing is freed.
        /// </summary>
        private void HandlePlayerSyncStateResponseRecieved(AmfObject obj, int status)
        {
            PlayerSyncStateResponse message;
            if (PlayerSyncStateResponseReceived != null &&
                RemoteMessage.TryRead(obj, out message))
            {
                RemoteMessageEventArgs args = new RemoteMessageEventArgs(message);
                PlayerSyncStateResponseReceived(args);
                RemoteMessage.Free(message);
            }
        }

        /// <summary>
        /// Reached from HandleCommand for "player_sync_state", which is the server pushing another
        /// player's sync state.
        /// </summary>
        private void HandlePlayerSyncStateRecieved(AmfObject obj)
        {
            PlayerSyncStateMessage message;
            if (RemoteMessage.TryRead(obj, out message))
            {
                RemoteMessageEventArgs args = new RemoteMessageEventArgs(message);
                PlayerSyncStateReceived(args);
                RemoteMessage.Free(message);
            }
        }

        #endregion

        #region handle outcoming messages

        public void ResyncInstance()
        {
            // Only one instance sync is in flight at a time. Calls made while one is pending are
            // dropped. HandleSyncInstance clears the flag when the reply arrives, or a timeout does.
            if (isInstanceResyncing_)
            {
                return;
            }

            isInstanceResyncing_ = true;
            SendSyncInstance();
        }

        /// <summary>
        /// Each call builds a new command with its own subscription, so every reply is handled
        /// exactly once by HandleBattleStateResponceRecieved.
        /// </summary>
        public void SendBattleStatsRequest()
        {
            BattleStatCommand command = new BattleStatCommand();
            command.ResponceRecieved += HandleBattleStateResponceRecieved;
            Send(command);
        }

        /// <summary>
        /// The gate is cleared before sending, so no position or sync update goes out once exit is
        /// requested. The response path and the no-response path both end in HandleExitPvp.
        /// </summary>
        public void SendExitPVP(bool isAbortPvp)
        {
            allowPlayerStateSend_ = false;
            PvpExitCommand command = new PvpExitCommand(isAbortPvp);
            command.ResponceRecieved += HandleExitPvp;
            command.ResponceNotRecieved += c => { HandleExitPvp(null, 0); };
            Send(command);
        }

        private void HandleExitPvp(AmfObject arg1, int arg2)
        {
            PvpExitSent.SafeInvoke();
        }

        /// <summary>
        /// Builds one TargetHitCommand per pair, in list order. The key supplies persId and
        /// attackSide, and the value supplies the per-target flag. An empty list still sends a
        /// HitCommand with an empty array.
        /// </summary>
        public void SendHit(List<KeyValuePair<PlayerStatsModel, bool>> hits, bool sniperMode, bool isMeleeAttack)
        {
            TargetHitCommand[] targets = new TargetHitCommand[hits.Count];

            for (int i = 0; i < hits.Count; i++)
            {
                KeyValuePair<PlayerStatsModel, bool> pair = hits[i];
                targets[i] = new TargetHitCommand(pair.Key.persId, pair.Value, pair.Key.attackSide);
            }

            // The second argument is always 1; sniperMode and isMeleeAttack are encoded as 1 or 0.
            HitCommand command = new HitCommand(targets, 1, sniperMode ? 1 : 0, isMeleeAttack ? 1 : 0);
            command.ResponceRecieved += HandleHitResponce;
            Send(command);
        }

        public void SendProjectileShot(ProjectileShotCommandArgs args)
        {
            // Only the id and the three direction components are copied into the command.
            ProjectileShotCommand command = new ProjectileShotCommand(args.id, args.direction.x, args.direction.y, args.direction.z);
            command.ResponceRecieved += HandleProjectileShotResponse;
            Send(command);
        }

        public void SendProjectileHit(ProjectileHitCommandArgs args)
        {
            // The impact point is split into components, and voxels and targets are passed on
            // unchanged. sniperMode is encoded as 1 or 0.
            ProjectileHitCommand command = new ProjectileHitCommand(args.id, args.point.x, args.point.y, args.point.z, args.voxels, args.targets, args.sniperMode ? 1 : 0);
            command.ResponceRecieved += HandleProjectileHitResponse;
            Send(command);
        }

        public void SendDeath()
        {
            DeathCommand command = new DeathCommand();
            command.ResponceRecieved += HandleDeathResponce;
            Send(command);
        }

        public void SendReady()
        {
            // On a reply HandleReady raises ReadyResponseReceived. Without a reply,
            // HandleReadyNotRecieved schedules a fresh SendReady, so attempts repeat until one is
            // answered.
            ReadyCommandCritTime command = new ReadyCommandCritTime();
            command.ResponceRecieved += HandleReady;
            command.ResponceNotRecieved += HandleReadyNotRecieved;
            Send(command);
        }

        public void SendConsumableUse(int artikulId)
        {
            ConsumableUseCommand command = new ConsumableUseCommand(artikulId);
            command.ResponceRecieved += HandleConsumableUseResponse;
            Send(command);
        }

        public void SendCapturePointEnter(int pointId, int side)
        {
            // Enter and exit share the command type and the response handler; the last argument is
            // 1 for entering a point and 0 for leaving it.
            var command = new CapturePointEnterCommand(pointId, side, 1);
            command.ResponceRecieved += HandleCapturePointEnterResponse;
            Send(command);
        }

        public void SendCapturePointExit(int pointId, int side)
        {
            // Same as entering, except the last argument is 0.
            var command = new CapturePointEnterCommand(pointId, side, 0);
            command.ResponceRecieved += HandleCapturePointEnterResponse;
            Send(command);
        }

        #endregion

        #region handle responces

        /// <summary>
        /// Reply to SendBattleStatsRequest. The message is freed only if it was read.
        /// </summary>
        private void HandleBattleStateResponceRecieved(AmfObject obj, int status)
        {
            BattleStatMessage message;
            if (RemoteMessage.TryRead(obj, out message))
            {
                BattleStatsReceived(new RemoteMessageEventArgs(message));
                RemoteMessage.Free(message);
            }
        }

        /// <summary>
        /// Dispatches server-pushed commands by name, and unknown names are ignored. Replies to
        /// this client's own commands do not pass through here; they arrive through each command's
        /// ResponceRecieved.
        /// </summary>
        private void HandleCommand(string command, AmfObject obj)
        {
            switch (command)
            {
                case "players_update":
                    // players_update also feeds the silence check, because
                    // ReportActorStatusChanged stamps lastServerUpdateTime_.
                    ReportActorStatusChanged(obj);
                    break;
                case "player_sync_state":
                    HandlePlayerSyncStateRecieved(obj);
                    break;
                case "hit":
                    HandleHit(obj);
                    break;
                case "projectile_hit":
                    HandleProjectileHit(obj);
                    break;
                case "projectile_shot":
                    HandleProjectileShot(obj);
                    break;
                case "death":
                    HandleDeath(obj);
                    break;
                case "consumable_use":
                    HandleConsumableUseMessage(obj);
                    break;
                case "player_in":
                    HandlePlayerIn(obj);
                    break;
                case "player_exit":
                    HandlePlayerExit(obj);
                    break;
                case "player_spawn":
                    HandlePlayerSpawn(obj);
                    break;
                case "fin_instance":
                    ReportInstanceStopped(obj);
                    break;
                case "instance_top":
                    ReportInstanceResultsRecieved(obj);
                    break;
                case "start_stage":
                    ReportStartStageRecieved(obj);
                    break;
                case "change_skin":
                    ReportSkinChangeReceived(obj);
                    break;
                case "change_players_side":
                    ReportSideChangeReceived(obj);
                    break;
                case "capture_points_change":
                    HandleCapturePointsChangeMessage(obj);
                    break;
            }
        }

        /// <summary>
        /// Both priority events run synchronously, high before low, and the message is freed only
        /// after both have returned.
        /// </summary>
        private void HandleHit(AmfObject obj)
        {
            HitMessage message = RemoteMessage.Read<HitMessage>(obj);
            RemoteMessageEventArgs args = new RemoteMessageEventArgs(message);
            HitReceivedHighPriority(args);
            HitReceivedLowPriority(args);
            RemoteMessage.Free(message);
        }

        /// <summary>
        /// High-priority subscribers get the reply immediately. Low-priority subscribers get it on
        /// the next Unity update, and the message is freed inside that deferred callback because
        /// args still refer to it until then.
        /// </summary>
        private void HandleHitResponce(AmfObject obj, int status)
        {
            HitResponseMessage message = RemoteMessage.Read<HitResponseMessage>(obj);
            RemoteMessageEventArgs args = new RemoteMessageEventArgs(message);

            HitResponseReceivedHighPriority(args);
            UnityEvent.OnNextUpdate(() =>
            {
                HitResponseReceivedLowPriority(args);
                RemoteMessage.Free(message);
            });
        }

        private void HandleProjectileShotResponse(AmfObject obj, int status)
        {
            ProjectileShotResponseMessage message;
            if (RemoteMessage.TryRead(obj, out message))
            {
                ProjectileShotResponseReceived(new RemoteMessageEventArgs(message));
                RemoteMessage.Free(message);
            }
        }

        private void HandleProjectileShot(AmfObject obj)
        {
            ProjectileShotMessage message = RemoteMessage.Read<ProjectileShotMessage>(obj);
            ProjectileShotReceived(new RemoteMessageEventArgs(message));
            RemoteMessage.Free(message);
        }

        /// <summary>
        /// Both events receive the same args object, and the message is freed after both return.
        /// </summary>
        private void HandleProjectileHitResponse(AmfObject obj, int status)
        {
            ProjectileHitResponseMessage message;
            if (RemoteMessage.TryRead(obj, out message))
            {
                RemoteMessageEventArgs args = new RemoteMessageEventArgs(message);
                ProjectileHitResponseReceived(args);
                ProjectileHitResponseReceivedLowPriority(args);
                RemoteMessage.Free(message);
            }
        }

        /// <summary>
        /// Incoming projectile hit from the server; the regular event fires before the low-priority
        /// one.
        /// </summary>
        private void HandleProjectileHit(AmfObject obj)
        {
            ProjectileHitMessage message = RemoteMessage.Read<ProjectileHitMessage>(obj);
            RemoteMessageEventArgs args = new RemoteMessageEventArgs(message);
            ProjectileHitReceived(args);
            ProjectileHitReceivedLowPriority(args);
            RemoteMessage.Free(message);
        }

        private void HandleDeath(AmfObject obj)
        {
            DeathMessage message = RemoteMessage.Read<DeathMessage>(obj);
            DeathReceived(new RemoteMessageEventArgs(message));
            RemoteMessage.Free(message);
        }

        private void HandleConsumableUseResponse(AmfObject obj, int status)
        {
            ConsumableUseResponse message;
            RemoteMessage.TryRead(obj, out message);
            ConsumableUseResponseReceived(new RemoteMessageEventArgs(message));
            RemoteMessage.Free(message);
        }

        private void HandleConsumableUseMessage(AmfObject obj)
        {
            ConsumableUseMessage message = RemoteMessage.Read<ConsumableUseMessage>(obj);
            ConsumableUseReceived(new RemoteMessageEventArgs(message));
            RemoteMessage.Free(message);
        }

        private void HandleCapturePointEnterResponse(AmfObject obj, int status)
        {
            CapturePointEnterResponse message;
            RemoteMessage.TryRead(obj, out message);
            CapturePointEnterResponseReceived(new RemoteMessageEventArgs(message));
            RemoteMessage.Free(message);
        }

        private void HandleCapturePointsChangeMessage(AmfObject obj)
        {
            CapturePointsChangeMessage message = RemoteMessage.Read<CapturePointsChangeMessage>(obj);
            CapturePointsChangeReceived(new RemoteMessageEventArgs(message));
            RemoteMessage.Free(message);
        }

        private void HandleDeathResponce(AmfObject obj, int status)
        {
            DeathResponse message;
            if (RemoteMessage.TryRead(obj, out message))
            {
                DeathResponseReceived(new RemoteMessageEventArgs(message));
            }
            RemoteMessage.Free(message);
        }

        private void HandlePlayerExit(AmfObject obj)
        {
            PlayerExitMessage message = RemoteMessage.Read<PlayerExitMessage>(obj);
            PlayerExit(new RemoteMessageEventArgs(message));
            RemoteMessage.Free(message);
        }

        private void HandlePlayerIn(AmfObject obj)
        {
            PlayerInMessage message = RemoteMessage.Read<PlayerInMessage>(obj);
            PlayerIn(new RemoteMessageEventArgs(message));
            RemoteMessage.Free(message);
        }

        private void HandlePlayerSpawn(AmfObject obj)
        {
            PlayerSpawnMessage message = RemoteMessage.Read<PlayerSpawnMessage>(obj);
            PlayerSpawn(new RemoteMessageEventArgs(message));
            RemoteMessage.Free(message);
        }

        /// <summary>
        /// Logs the missing reply, then starts a 0.5-second UnityTimer whose completion calls
        /// SendReady again. The new command carries the same handlers, so retries chain until a
        /// reply arrives.
        /// </summary>
        private void HandleReadyNotRecieved(RemoteCommand obj)
        {
            Log.Error("[SocketsPVPOnline::HandleReadyNotRecieved] ReadyCommand didn't receive responce");

            UnityTimer readyResponceDelayTimer = new UnityTimer(0.5f, true);
            readyResponceDelayTimer.Completeted += () => { SendReady(); };
        }

        /// <summary>
        /// Reply to SendReady. The event fires only if the payload parses.
        /// </summary>
        private void HandleReady(AmfObject obj, int status)
        {
            ReadyMessage message;
            if (RemoteMessage.TryRead(obj, out message))
            {
                ReadyResponseReceived(new RemoteMessageEventArgs(message));
                RemoteMessage.Free(message);
            }
        }

        /// <summary>
        /// Raises SyncInstance, then sends the FightLoad statistic, then clears the flag. Only
        /// after that can ResyncInstance issue another sync request.
        /// </summary>
        private void HandleSyncInstance(AmfObject obj, int status)
        {
            SyncInstanceMessage message = RemoteMessage.Read<SyncInstanceMessage>(obj);
            SyncInstance(new RemoteMessageEventArgs(message));
            StatisticsManager.TrySendEvent(StatisticsManager.UserStat.FightLoad, true);
            isInstanceResyncing_ = false;
            RemoteMessage.Free(message);
        }

        #endregion

        #region update loop

        /// <summary>
        /// Runs once per network step. It does nothing while the gate is closed, the connection
        /// disallows ping, or the local player is dead. After each send, if no players_update has
        /// arrived for more than five seconds, an error is reported through sockets; this repeats
        /// every step while the silence lasts.
        /// </summary>
        private void NetworkUpdate()
        {
            if (allowPlayerStateSend_ && connectionOnline_.AllowPing && !myPlayerManager_.model.IsDead)
            {
                SendMyPlayerPosition();

                if (Time.time - lastServerUpdateTime_ > 5f)
                {
                    sockets.ReportError("Server didn't send any updates for 5 seconds!");
                }
            }
        }

        /// <summary>
        /// Called once per second by UnityUpdate; the gating happens inside SendMyPlayerSyncState.
        /// </summary>
        private void NetworkUpdateOneSecond()
        {
            SendMyPlayerSyncState();
        }

        /// <summary>
        /// While a spawn report is pending, this step sends a SpawnCommand instead of a position
        /// and clears the flag, so the following step resumes normal position updates.
        /// </summary>
        public void SendMyPlayerPosition()
        {
            if (myPlayerManager_.model.reportSpawnPending)
            {
                myPlayerManager_.model.reportSpawnPending = false;
                SendSpawn();
                return;
            }

            // Time is measured since level load, not since app start. For example, 3.5 seconds
            // gives 3500.
            int time = (int) (Time.timeSinceLevelLoad * STATUS_TIME_RATIO);

            cachedPlayerStateCommand_.position.x = myPlayerManager_.model.Position.x;
            cachedPlayerStateCommand_.position.y = myPlayerManager_.model.Position.y;
            cachedPlayerStateCommand_.position.z = myPlayerManager_.model.Position.z;
            // Rotation x is the head pitch, y is the body yaw from the model, and z is always sent
            // as 0.
            cachedPlayerStateCommand_.rotation.x = myPlayerManager_.headRotation.x;
            cachedPlayerStateCommand_.rotation.y = myPlayerManager_.model.Rotation.y;
            cachedPlayerStateCommand_.rotation.z = 0;
            cachedPlayerStateCommand_.action = myPlayerManager_.model.action;
            cachedPlayerStateCommand_.time = time;
            Send(cachedPlayerStateCommand_);
        }

        /// <summary>
        /// Uses the same conditions as NetworkUpdate plus a check that no spawn is pending, so sync
        /// state is never sent ahead of the spawn report. Being public, it can be called directly
        /// and is still gated.
        /// </summary>
        public void SendMyPlayerSyncState()
        {
            if (allowPlayerStateSend_ && connectionOnline_.AllowPing && !myPlayerManager_.model.IsDead && !myPlayerManager_.model.reportSpawnPending)
            {
                Send(cachedPlayerSyncStateCommand_);
            }
        }

        #endregion

        #region common methods

        private void SendSpawn()
        {
            // The spawn command carries the model's current position, taken when the spawn is
            // reported rather than when it was requested.
            SpawnCommand command = new SpawnCommand(new VectorMessage(myPlayerManager_.model.Position));
            Send(command);
        }

        #endregion

        #region instance results

        private void ReportInstanceStopped(AmfObject obj)
        {
            // Sent by the server as fin_instance.
            FinInstanceMessage message = RemoteMessage.Read<FinInstanceMessage>(obj);
            InstanceStopped(new RemoteMessageEventArgs(message));
            RemoteMessage.Free(message);
        }

        private void ReportInstanceResultsRecieved(AmfObject obj)
        {
            // Unlike most handlers, this one raises its event only when there is a subscriber, but
            // it always frees the message.
            InstanceTopMessage message = RemoteMessage.Read<InstanceTopMessage>(obj);
            if (InstanceResultsRecieved != null)
            {
                InstanceResultsRecieved(new RemoteMessageEventArgs(message));
            }
            RemoteMessage.Free(message);
        }

        private void ReportStartStageRecieved(AmfObject obj)
        {
            // Same pattern: the message is always read and freed, and the event fires only if
            // subscribed.
            StartStageMessage message = RemoteMessage.Read<StartStageMessage>(obj);
            if (StartStageReceived != null)
            {
                StartStageReceived(new RemoteMessageEventArgs(message));
            }
            RemoteMessage.Free(message);
        }

        private void ReportSkinChangeReceived(AmfObject obj)
        {
            ChangeSkinMessage message = RemoteMessage.Read<ChangeSkinMessage>(obj);
            if (SkinChangeReceived != null)
            {
                SkinChangeReceived(new RemoteMessageEventArgs(message));
            }
            RemoteMessage.Free(message);
        }

        private void ReportSideChangeReceived(AmfObject obj)
        {
            ChangePlayersSideMessage message = RemoteMessage.Read<ChangePlayersSideMessage>(obj);
            if (PlayerSideChangeReceived != null)
            {
                PlayerSideChangeReceived(new RemoteMessageEventArgs(message));
            }
            RemoteMessage.Free(message);
        }

        #endregion

        #region report to client

        private void ReportActorStatusChanged(AmfObject obj)
        {
            // The time is stamped before the message is read, so any players_update counts as
            // server activity for the five-second check.
            lastServerUpdateTime_ = Time.time;

            PlayersUpdateMessage message = RemoteMessage.Read<PlayersUpdateMessage>(obj);
            ActorsStatusChanged(new RemoteMessageEventArgs(message));
            RemoteMessage.Free(message);
        }

        #endregion

        private void SendSyncInstance()
        {
            // Either outcome clears isInstanceResyncing_: a reply through HandleSyncInstance, or a
            // missing reply through the lambda below.
            SyncInstanceCommand command = new SyncInstanceCommand();
            command.ResponceRecieved += HandleSyncInstance;
            command.ResponceNotRecieved += c => { isInstanceResyncing_ = false; };
            Send(command);
        }

        /// <summary>
        /// The network timer advances from its previous target, so it keeps a fixed cadence and
        /// catches up over later frames after a stall. With a 0.1 interval and a target of 1.0, a
        /// frame at 1.35 runs once and sets the target to 1.1, so the next frame runs again. The
        /// one-second timer is reset from the current time, so it never catches up.
        /// </summary>
        private void UnityUpdate()
        {
            if (Time.time >= nextUpdateTime_)
            {
                nextUpdateTime_ += DataStorage.updateRateNetwork;
                NetworkUpdate();
            }
            if (Time.time >= nextUpdateSecondTime_)
            {
                nextUpdateSecondTime_ = Time.time + 1f;
                NetworkUpdateOneSecond();
            }
        }
    }
}
