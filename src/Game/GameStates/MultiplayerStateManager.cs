/*
 * Connects PvP server messages to the local player. A ready response and a player sync message
 * that reports ready both lead to StartPvp, which places the player, sets health, armor and spawn
 * time, and raises GameStarted. A sync message without ready makes the sandbox send ready by
 * itself, while other modes raise NotReady so a subscriber can call SendReady. Falling is reported
 * to the server as a death, and Dispose removes every subscription and clears both events.
 */
using System;
using SolleTo.Infrastructure;
using EvriNex;
using EvriNex.Player;
using CraftyMultiplayerEngine;
using CraftyNetworkEngine;
using CraftyVoxelEngine;
using Extensions;
using RemoteData.Socket;
using Game.Stocks;

namespace Game.GameStates
{
    public class MultiplayerStateManager : IDisposable
    {
        private IPVPOnline pvpOnline_;
        private MyPlayerManager myPlayerManager_;
        private IConnectionOnline sockets_;
        private StatisticsDataManager statisticsDataManager_;
        private NetworkShopManager networkShopManager_;

        public MultiplayerStateManager()
        {
            SingletonManager.Get(out sockets_);
            SingletonManager.Get(out pvpOnline_);
            SingletonManager.Get(out myPlayerManager_);
            SingletonManager.Get(out statisticsDataManager_);
            SingletonManager.Get(out networkShopManager_);

            pvpOnline_.ReadyResponseReceived += HandleReadyResponseReceived;
            sockets_.SyncPlayerResponseRecieved += HandleSyncPlayerResponseRecieved;
            myPlayerManager_.entity.Controller.Fallen += KillMe;
            // The sandbox never subscribes to start stage messages; Dispose still unsubscribes,
            // which is harmless for a handler that was never added.
            if (MultiPlayerDataStorage.gameMode != GameModeTypes.SANDBOX)
            {
                pvpOnline_.StartStageReceived += HandleStartStageReceived;
            }
        }

        public event Action NotReady;
        public event Action GameStarted;

        private void KillMe()
        {
            pvpOnline_.SendDeath();
        }

        private void HandleReadyResponseReceived(RemoteMessageEventArgs obj)
        {
            // The cast expects a ReadyMessage; the slot update is applied before the player is
            // placed.
            var args = (ReadyMessage) obj.remoteMessage;

            if (args.slotUpdate != null)
            {
                networkShopManager_.UpdateSlotsSocket(args.slotUpdate);
            }

            StartPvp(args.position.ToVector3(), args.rotation.ToVector3(), args.health, args.healthMax, args.armor,
                (int) args.started);
        }
        
        private void StartPvp(UnityEngine.Vector3 position, UnityEngine.Vector3 rotation, int health, int healthMax,
            int armor, int spawnTime)
        {
            Log.Info($"[MultiplayerStateManager::StartPvp] start pvp");
            // The position and rotation are kept as the last spawn before the player is reset to
            // them.
            myPlayerManager_.lastSpawnPosition = position;
            myPlayerManager_.lastSpawnRotation = rotation;
            myPlayerManager_.ResetPlayerPosition(position, rotation);
            myPlayerManager_.model.HealthMax = healthMax;
            myPlayerManager_.model.HealthCurrent = health;
            // Both armor values come from one field, so the player starts with full armor, while
            // health can start below its maximum.
            myPlayerManager_.model.MaxArmor = armor;
            myPlayerManager_.model.ArmorCurrent = armor;
            myPlayerManager_.model.SetSpawnTime(spawnTime);

            // A missing subscriber is only logged; SafeInvoke is still called.
            if (GameStarted == null)
            {
                Log.Error($"[MultiplayerStateManager::StartPvp] There are no any subscribers for GameStarted");
            }

            GameStarted.SafeInvoke();

            // The build lock is reset only when a VoxelEngine is registered.
            if (SingletonManager.TryGet(out VoxelEngine engine))
            {
                engine.interaction.ResetLockBuild();
            }
        }

        private void HandleStartStageReceived(RemoteMessageEventArgs obj)
        {
            var args = (StartStageMessage) obj.remoteMessage;
            // A dead player's spawn time is left unchanged.
            if (!myPlayerManager_.model.IsDead)
            {
                myPlayerManager_.model.SetSpawnTime((int) args.started);
            }
        }

        public void SendReady()
        {
            Log.Info("[MultiplayerStateManager::SendReady]: Send ready, locations: {0}", Log.GetErrorLocation(1));
            pvpOnline_.SendReady();
        }

        private void HandleSyncPlayerResponseRecieved(RemoteMessageEventArgs args)
        {
            var playerSyncMessage = (PlayerSyncMessage) args.remoteMessage;

            // Returns when the sync already started PvP; otherwise the mode decides who sends
            // ready.
            if (TryStartPvp(playerSyncMessage)) return;
            // In the sandbox the client reports ready by itself instead of waiting for the player.
            if (MultiPlayerDataStorage.gameMode == GameModeTypes.SANDBOX)
            {
                statisticsDataManager_.CombatStartedAuto();
                SendReady();
            }
            else
            {
                NotReady.SafeInvoke();
            }
        }

        /// <summary>
        /// Only the first entry of pvpBattle, position and rotation is read; a null or empty array
        /// throws inside the try, gets logged and yields false, as does ready 0.
        /// </summary>
        private bool TryStartPvp(PlayerSyncMessage playerSyncMessage)
        {
            var success = false;
            try
            {
                if (playerSyncMessage.pvpBattle[0].ready == 1)
                {
                    Log.Info(playerSyncMessage.pvpBattle[0].ToString());
                    StartPvp(playerSyncMessage.position[0].ToVector3(),
                        playerSyncMessage.rotation[0].ToVector3(), playerSyncMessage.pvpBattle[0].health,
                        playerSyncMessage.pvpBattle[0].maxHealth,
                        playerSyncMessage.pvpBattle[0].armor,
                        (int) playerSyncMessage.pvpBattle[0].started);
                    success = true;
                }
            }
            catch (Exception e)
            {
                Log.Exception(e);
            }

            return success;
        }

        public void Dispose()
        {
            pvpOnline_.ReadyResponseReceived -= HandleReadyResponseReceived;
            sockets_.SyncPlayerResponseRecieved -= HandleSyncPlayerResponseRecieved;
            pvpOnline_.StartStageReceived -= HandleStartStageReceived;
            myPlayerManager_.entity.Controller.Fallen -= KillMe;
            // Clearing the events releases subscribers held by this state.
            NotReady = null;
            GameStarted = null;
        }
    }
}
