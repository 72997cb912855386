/*
 * Pairs most match requests with an event that carries the reply: SendDeath with
 * DeathResponseReceived, SendReady with ReadyResponseReceived, SendConsumableUse with
 * ConsumableUseResponseReceived, SendCapturePointEnter with CapturePointEnterResponseReceived, and
 * SendMyPlayerSyncState with PlayerSyncStateResponseReceived. ResyncInstance pairs with
 * SyncInstance. Every event except PvpExitSent carries a RemoteMessageEventArgs; PvpExitSent
 * carries no payload.
 */
using System;
using System.Collections.Generic;
using EvriNex.Models;

namespace CraftyNetworkEngine
{
    /// <summary>
    /// The match: what the server pushes (players, hits, shots, deaths, stages, results) and
    /// what the player sends.
    /// </summary>
    public interface IPVPOnline
    {
        event Action<RemoteMessageEventArgs> SyncInstance;
        event Action<RemoteMessageEventArgs> ActorsStatusChanged;
        /// <summary>
        /// Hits and hit responses each come as a LowPriority and a HighPriority event, and
        /// projectile hits come as a plain and a LowPriority one, so a listener must subscribe to
        /// both events of a pair to handle both variants.
        /// </summary>
        event Action<RemoteMessageEventArgs> HitReceivedLowPriority;
        event Action<RemoteMessageEventArgs> HitReceivedHighPriority;
        event Action<RemoteMessageEventArgs> HitResponseReceivedLowPriority;
        event Action<RemoteMessageEventArgs> HitResponseReceivedHighPriority;
        event Action<RemoteMessageEventArgs> ProjectileShotResponseReceived;
        event Action<RemoteMessageEventArgs> ProjectileShotReceived;
        event Action<RemoteMessageEventArgs> ProjectileHitResponseReceived;
        event Action<RemoteMessageEventArgs> ProjectileHitResponseReceivedLowPriority;
        event Action<RemoteMessageEventArgs> ProjectileHitReceived;
        event Action<RemoteMessageEventArgs> ProjectileHitReceivedLowPriority;
        event Action<RemoteMessageEventArgs> PlayerExit;
        event Action<RemoteMessageEventArgs> PlayerIn;
        event Action<RemoteMessageEventArgs> PlayerSpawn;
        event Action<RemoteMessageEventArgs> ReadyResponseReceived;
        event Action<RemoteMessageEventArgs> InstanceStopped;
        event Action<RemoteMessageEventArgs> InstanceResultsRecieved;
        event Action<RemoteMessageEventArgs> StartStageReceived;
        event Action<RemoteMessageEventArgs> SkinChangeReceived;
        event Action<RemoteMessageEventArgs> PlayerSideChangeReceived;
        event Action<RemoteMessageEventArgs> DeathReceived;
        event Action<RemoteMessageEventArgs> DeathResponseReceived;
        event Action PvpExitSent;
        event Action<RemoteMessageEventArgs> ConsumableUseResponseReceived;
        event Action<RemoteMessageEventArgs> ConsumableUseReceived;
        event Action<RemoteMessageEventArgs> PlayerSyncStateResponseReceived;
        event Action<RemoteMessageEventArgs> PlayerSyncStateReceived;
        event Action<RemoteMessageEventArgs> CapturePointEnterResponseReceived;
        event Action<RemoteMessageEventArgs> CapturePointsChangeReceived;

        void ResyncInstance();
        void SendExitPVP(bool isAbortPvp);
        /// <summary>
        /// Each hit is a PlayerStatsModel paired with a flag. All the hits go together as one list,
        /// and the sniperMode and isMeleeAttack switches apply to the whole list.
        /// </summary>
        void SendHit(List<KeyValuePair<PlayerStatsModel, bool>> hits, bool sniperMode, bool isMeleeAttack);
        void SendProjectileShot(ProjectileShotCommandArgs args);
        void SendProjectileHit(ProjectileHitCommandArgs args);
        void SendDeath();
        void SendReady();
        void SendConsumableUse(int artikulId);
        void SendCapturePointEnter(int pointId, int side);
        /// <summary>
        /// SendCapturePointExit has no response event of its own, unlike SendCapturePointEnter.
        /// </summary>
        void SendCapturePointExit(int pointId, int side);
        void SendMyPlayerSyncState();
    }
}
