/*
 * Applies server snapshots of actor state to the client's player models and asks for an instance
 * resync when the data looks inconsistent. Init gets the online service, the local player manager
 * and the model holder from SingletonManager. It subscribes to the actor-status and instance-stop
 * events and starts an error counter whose critical event requests a resync. Each status entry
 * goes to the local player manager when its persId matches. Otherwise it goes to the matching
 * model in the holder.
 */
namespace CraftyNetworkEngine
{
    using SolleTo.Utils;
    using EvriNex;
    using EvriNex.Infrastructure;
    using EvriNex.Managers;
    using EvriNex.Models;
    using EvriNex.Player;
    using DG.Tweening;
    using RemoteData.Socket;
    using System;
    using UnityEngine;

    public class NetworkActorsManager : Singleton
    {
        private PlayerModelsHolder playersHolder_;
        private GreedyCounter errorCounter_;
        private UnityTimer interval_;
        private MyPlayerManager myPlayerManager_;
        private IPVPOnline server_;
        /// <summary>
        /// This is one counter shared by every actor, not one per model; health values are applied
        /// only while it stands at 10.
        /// </summary>
        private int skipHealthUpdates;

        public override void Dispose()
        {
            this.errorCounter_.Stop();
        }

        public override void Init()
        {
            SingletonManager.Get<IPVPOnline>(out this.server_);
            SingletonManager.Get<MyPlayerManager>(out this.myPlayerManager_);
            SingletonManager.Get<PlayerModelsHolder>(out this.playersHolder_);
            this.server_.ActorsStatusChanged += this.HandleActorsStatusChanged;
            this.server_.InstanceStopped += this.HandleInstanceStopped;
            this.errorCounter_ = new GreedyCounter(8, 2f);
            this.errorCounter_.CriticalAmountReached += this.CriticalAmountReached;
            this.errorCounter_.Start();
            // Raises DOTween's capacity to 2000 tweeners and 500 sequences.
            DOTween.SetTweensCapacity(2000, 500);
        }

        private void CriticalAmountReached()
        {
            Log.Error("Resync instance by critical amount reached");
            this.server_.ResyncInstance();
        }

        private void HandleInstanceStopped(RemoteMessageEventArgs obj)
        {
            foreach (PlayerStatsModel model2 in this.playersHolder_.models.Values)
            {
                // Every model's action is reset to 0, but only models other than the local player
                // are hidden through the game-state visibility flag.
                model2.action = 0;
                if (!model2.IsMyPlayer)
                {
                    model2.visibility.ByGameState = false;
                }
            }
        }

        private void HandleActorsStatusChanged(RemoteMessageEventArgs args)
        {
            // This is a hard cast, so a message of any other type throws InvalidCastException.
            PlayersUpdateMessage remoteMessage = (PlayersUpdateMessage) args.remoteMessage;
            for (int i = 0; i < remoteMessage.players.Length; i++)
            {
                PlayerStatusMessage playerStatus = remoteMessage.players[i];
                if (this.myPlayerManager_.model.persId == playerStatus.persId)
                {
                    this.myPlayerManager_.HandlePlayerStatusChanged(playerStatus);
                }
                else if (!this.playersHolder_.models.ContainsKey(playerStatus.persId))
                {
                    // For an unknown persId the entry is not applied. A timer handler rechecks the
                    // holder when Completeted is raised and resyncs only if the actor is still
                    // missing.
                    UnityTimer timer = new UnityTimer(1f, true, false);
                    timer.Completeted += delegate {
                        if (!this.playersHolder_.models.ContainsKey(playerStatus.persId))
                        {
                            this.server_.ResyncInstance();
                            Log.Error("Resync instance by actor changed status not in holder");
                        }
                    };
                }
                else
                {
                    PlayerStatsModel model = this.playersHolder_.models[playerStatus.persId];
                    // Sync time, position, rotation and server-position visibility change only for
                    // living models. A dead model instead resets the shared counter to 0 once it
                    // has reached 10.
                    if (!model.IsDead)
                    {
                        model.syncTime = playerStatus.time;
                        model.SetPosition(playerStatus.position.ToVector3(), playerStatus.rotation.ToVector3(), true);
                        model.visibility.ByServerPosition = true;
                    }
                    else if (this.skipHealthUpdates >= 10)
                    {
                        this.skipHealthUpdates = 0;
                    }
                    // Trace from 0: the first 10 entries only increment, and from the eleventh on
                    // health is copied each time. A dead actor's entry then drops the counter to 0
                    // and increments it to 1, so it and the next nine entries skip health.
                    if (this.skipHealthUpdates >= 10)
                    {
                        model.HealthCurrent = playerStatus.health;
                    }
                    else
                    {
                        this.skipHealthUpdates++;
                    }
                    // Armor, selected item, action and skill effects are copied on every entry,
                    // even for dead models or while health is being skipped.
                    model.ArmorCurrent = playerStatus.armor;
                    model.SelectedArtikul = playerStatus.selectedArtikulId;
                    model.action = playerStatus.action;
                    model.SetSkillsEffect(playerStatus.SkillIds);
                }
            }
        }
    }
}
