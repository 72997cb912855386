/*
 * Copies the local player's PvP state from socket sync messages into MyPlayerManager's model. Init
 * resolves the player manager and the connection and subscribes to the sync event, which Dispose
 * removes. OnDataLoaded separately copies the HP-visible time from the multiplayer content map
 * into GameEngineDataStorage. Only socket PlayerSyncMessage instances that have a pvpBattle array
 * are applied, and all other messages are ignored.
 */
using EvriNex.Player;
using UnityEngine;

namespace CraftyNetworkEngine
{
    public class NetworkMyPlayerManager : Singleton
    {
        private MyPlayerManager myPlayerManager_;
        private IConnectionOnline server_;

        /// <summary>
        /// Subscribing here means Dispose stays balanced once Init has run, whether or not
        /// OnDataLoaded has been called.
        /// </summary>
        public override void Init()
        {
            SingletonManager.Get(out myPlayerManager_);
            SingletonManager.Get(out server_);

            server_.SyncPlayerResponseRecieved += HandleSyncPlayerResponseRecieved;
        }

        public override void OnDataLoaded()
        {
            EvriNex.GameEngineDataStorage.pvpHpVisibleTime = CraftyMultiplayerEngine.MultiplayerContentMap.PvpSettings.HPVisibleTime;
        }

        private void HandleSyncPlayerResponseRecieved(RemoteMessageEventArgs args)
        {
            var recievedData = args.remoteMessage as RemoteData.Socket.PlayerSyncMessage;
            // A null pvpBattle is the signal to skip the message. Only the first element of
            // pvpBattle, pvpStat and main is read, so those arrays are expected to hold at least
            // one entry whenever pvpBattle is present.
            if (recievedData != null && recievedData.pvpBattle != null)
            {
                RemoteData.Socket.PvpBattleMessage battle = recievedData.pvpBattle[0];
                RemoteData.Socket.BattleStatMessage stat = recievedData.pvpStat[0];
                myPlayerManager_.model.nickname = recievedData.main[0].name;
                myPlayerManager_.model.HealthMax = battle.maxHealth;
                myPlayerManager_.model.HealthCurrent = battle.health;
                myPlayerManager_.model.MaxArmor = battle.maxArmor;
                myPlayerManager_.model.ArmorCurrent = battle.armor;
                myPlayerManager_.model.KillFragsCount = stat.kills;
                myPlayerManager_.model.ScoresCurrent = System.Convert.ToInt32(stat.scores);
                myPlayerManager_.model.AssistsCurrent = stat.assists;

                // Hider status is derived from the side value through
                // NetworkPlayersManager.IsHider and passed along with it.
                myPlayerManager_.model.SetSide(battle.side, NetworkPlayersManager.IsHider(battle.side), true);

                // A non-empty hidePosition places the player at the first entry's voxel, position
                // and rotation, with the double coordinates narrowed to float. An absent or empty
                // list unhides the player, so each sync fully sets the hidden state.
                if (recievedData.hidePosition != null && recievedData.hidePosition.Length > 0)
                {
                    RemoteData.Socket.HidePositionMessage hidden = recievedData.hidePosition[0];
                    myPlayerManager_.SetHiddenPosition(hidden.voxelId, new Vector3((float)hidden.x, (float)hidden.y, (float)hidden.z),
                        hidden.rotation);
                }
                else
                {
                    myPlayerManager_.UnhidePlayer();
                }

                // Called last, after every model field and the hidden state have been updated from
                // this message.
                myPlayerManager_.SyncRecieved();
            }
        }

        public override void Dispose()
        {
            server_.SyncPlayerResponseRecieved -= HandleSyncPlayerResponseRecieved;
        }
    }
}
