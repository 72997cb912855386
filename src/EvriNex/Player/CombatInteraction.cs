using System;
using System.Collections.Generic;
using CraftyNetworkEngine;
using EvriNex.Content;
using EvriNex.Gui;
using EvriNex.Models;
using RemoteData.Socket;
using SolleTo.Infrastructure;
using UnityEngine;

namespace EvriNex.Player
{
    /// <summary>
    /// Shots and hits of the match. A shot of the local player is a ray tested against the other
    /// players' bodies and heads; the hits go to the server (MyPlayerHitEnemy), whose answer
    /// comes back through DoHit and sets the target's health and armour. The same ray from the
    /// camera tells the input observer which player the crosshair is on (EnemyCheck).
    /// </summary>
    public class CombatInteraction : Singleton
    {
        // Body and head spheres over a player's feet position.
        private const float BodyHeight = 0.9f;
        private const float BodyRadius = 0.5f;
        private const float HeadHeight = 1.6f;
        private const float HeadRadius = 0.25f;
        private const float RangedDistance = 100f;
        private const float MeleeDistance = 3f;

        // hits (target, headshot), sniper mode, melee
        public event Action<List<KeyValuePair<PlayerStatsModel, bool>>, bool, bool> MyPlayerHitEnemy;
        // the attacker
        public event Action<PlayerStatsModel> MyPlayerGetDamage;
        public event Action<ProjectileShotCommandArgs> MyPlayerProjectileShot;
        public event Action<ProjectileHitCommandArgs> MyPlayerProjectileHit;
        public event Action<int> OnProjectileShotResponse;
        public event Action<ProjectileShotMessageArgs> OnProjectileShotMessage;

        public bool useAutoFire;
        public int raycastEnemyResultCounts;
        public ProjectileModel RaycastResultData = new ProjectileModel();
        public List<KeyValuePair<PlayerStatsModel, bool>> playersHitsEnemy = new List<KeyValuePair<PlayerStatsModel, bool>>();

        public LookingAt LookingAt { get; private set; }

        private MyPlayerManager myPlayerManager_;
        private PlayerModelsHolder playersHolder_;
        private ActorsHolder actorsHolder_;
        private InputObserver inputObserver_;
        private CameraManager cameraManager_;

        public override void Init()
        {
            SingletonManager.Get(out myPlayerManager_);
            SingletonManager.TryGet(out playersHolder_);
            SingletonManager.TryGet(out actorsHolder_);
            SingletonManager.TryGet(out cameraManager_);
            if (SingletonManager.TryGet(out inputObserver_))
            {
                inputObserver_.LookingAtInteractive += HandleLookingAt;
                inputObserver_.EnemyCheck = CheckEnemy;
            }
        }

        public override void OnDataLoaded()
        {
            useAutoFire = PersistanceManager.Get<PersistanceUserSettings>().isUseAutoFire;
        }

        public override void Dispose()
        {
            if (inputObserver_ != null)
            {
                inputObserver_.LookingAtInteractive -= HandleLookingAt;
                inputObserver_.EnemyCheck = null;
            }
        }

        /// <summary>
        /// The living player (of either side) that the centre of the camera's view meets within the
        /// ranged reach.
        /// </summary>
        private bool CheckEnemy(out PlayerStatsModel data, out float distance)
        {
            bool headshot;
            data = null;
            distance = RangedDistance;
            if (cameraManager_ == null || cameraManager_.PlayerCamera == null)
                return false;
            Transform eye = cameraManager_.Transform;
            data = FindTarget(myPlayerManager_.model, eye.position, eye.forward, RangedDistance, false, out distance, out headshot);
            return data != null;
        }

        private void HandleLookingAt(LookAtEventArgs args)
        {
            LookingAt = args.LookingAt;
        }

        private ArtikulsEntries SelectedArtikul
        {
            get
            {
                ArtikulsEntries artikul;
                GameEngineContentMap.Artikuls.TryGetValue(myPlayerManager_.model.SelectedArtikul, out artikul);
                return artikul;
            }
        }

        public bool IsRangedWeapon
        {
            get
            {
                ArtikulsEntries artikul = SelectedArtikul;
                return artikul != null && artikul.ranged;
            }
        }

        public bool IsZooming
        {
            get { return myPlayerManager_.model.isAimingState; }
        }

        public bool IsSniperOnlyWithoutZooming()
        {
            ArtikulsEntries artikul = SelectedArtikul;
            return artikul != null && artikul.artikul_slot_type == (int)ArtikulSlotType.SNIPER && !IsZooming;
        }

        /// <summary>
        /// One shot of the shooter's weapon from a point along a direction: the nearest living
        /// enemy the ray meets within the weapon's reach is hit (in the head if the head sphere is
        /// met). The result is the shooter's projectiles[0]; a hit by the local player is sent.
        /// </summary>
        public void StartHitting(PlayerStatsModel shooter, ArtikulsEntries artikul, Vector3 from, Vector3 direction, float spreadAim)
        {
            bool ranged = artikul != null && artikul.ranged;
            Vector3 ray = direction.normalized;
            bool headshot;
            float nearest;
            PlayerStatsModel target = FindTarget(shooter, from, ray, ranged ? RangedDistance : MeleeDistance, shooter.IsMyPlayer, out nearest, out headshot);

            var projectile = new ProjectileModel();
            projectile.type = target != null ? ProjectileType.Playmate : ProjectileType.Sky;
            projectile.target = from + ray * nearest;
            shooter.projectiles.Clear();
            shooter.projectiles.Add(projectile);
            raycastEnemyResultCounts = 1;
            RaycastResultData = projectile;

            if (target == null || !shooter.IsMyPlayer)
                return;

            target.attackSide = AttackSide.None;
            playersHitsEnemy = new List<KeyValuePair<PlayerStatsModel, bool>> { new KeyValuePair<PlayerStatsModel, bool>(target, headshot) };
            if (MyPlayerHitEnemy != null)
                MyPlayerHitEnemy(playersHitsEnemy, IsZooming, !ranged);
        }

        /// <summary>
        /// The nearest living, visible player but the shooter (and, with enemiesOnly, not of the
        /// local player's team) whose head or body the ray meets within reach.
        /// </summary>
        private PlayerStatsModel FindTarget(PlayerStatsModel shooter, Vector3 from, Vector3 ray, float reach, bool enemiesOnly, out float nearest, out bool headshot)
        {
            PlayerStatsModel target = null;
            headshot = false;
            nearest = reach;
            if (playersHolder_ == null)
                return null;
            foreach (PlayerStatsModel model in playersHolder_.models.Values)
            {
                if (model == shooter || model.IsDead || !model.visibility.Visible || (enemiesOnly && model.InMyPlayerTeam))
                    continue;
                float distance;
                if (RayHitsSphere(from, ray, model.Position + Vector3.up * HeadHeight, HeadRadius, out distance) && distance < nearest)
                {
                    nearest = distance;
                    target = model;
                    headshot = true;
                }
                else if (RayHitsSphere(from, ray, model.Position + Vector3.up * BodyHeight, BodyRadius, out distance) && distance < nearest)
                {
                    nearest = distance;
                    target = model;
                    headshot = false;
                }
            }
            return target;
        }

        private static bool RayHitsSphere(Vector3 origin, Vector3 direction, Vector3 center, float radius, out float distance)
        {
            Vector3 toCenter = center - origin;
            distance = Vector3.Dot(toCenter, direction);
            if (distance < 0f)
                return false;
            Vector3 closest = origin + direction * distance;
            return (center - closest).sqrMagnitude <= radius * radius;
        }

        public void StartProjectileShot(int projectileId, Vector3 direction)
        {
            if (MyPlayerProjectileShot != null)
                MyPlayerProjectileShot(new ProjectileShotCommandArgs { id = projectileId, direction = direction });
        }

        /// <summary>
        /// The local player's projectile burst at a point: the living enemies within the weapon's
        /// damage radius are its targets; the server works out the damage.
        /// </summary>
        public void StartProjectileHit(int projectileId, Vector3 point, ArtikulsEntries artikul)
        {
            var targets = new List<string>();
            float radius = artikul != null ? artikul.weapon_damage_radius : 0f;
            if (playersHolder_ != null)
            {
                foreach (PlayerStatsModel model in playersHolder_.models.Values)
                {
                    if (!model.IsDead && !model.InMyPlayerTeam && (model.Position + Vector3.up * BodyHeight - point).magnitude <= radius + BodyRadius)
                        targets.Add(model.persId);
                }
            }
            if (MyPlayerProjectileHit != null)
                MyPlayerProjectileHit(new ProjectileHitCommandArgs { id = projectileId, point = point, voxels = new VoxelCommand[0], targets = targets.ToArray(), sniperMode = IsZooming });
        }

        public void ProjectileShotResponse(int projectileId)
        {
            if (OnProjectileShotResponse != null)
                OnProjectileShotResponse(projectileId);
        }

        public void ProjectileShotMessage(ProjectileShotMessageArgs args)
        {
            if (OnProjectileShotMessage != null)
                OnProjectileShotMessage(args);
        }

        /// <summary>
        /// The server's word on a hit of actor on target: the target's new health and armour. A
        /// hit on the local player by someone else is its damage.
        /// </summary>
        public PlaymateEntity DoHit(string actor, int weaponId, string target, int health, int armor, bool isHeadshot, AttackSide attackSide)
        {
            PlayerStatsModel targetModel = GetModel(target);
            if (targetModel == null)
                return null;

            targetModel.attackSide = attackSide;
            targetModel.SetArmor(armor, actor, isHeadshot);
            targetModel.SetHealth(health, actor, isHeadshot);

            PlayerStatsModel actorModel = GetModel(actor);
            if (targetModel.IsMyPlayer && actor != target && actorModel != null && MyPlayerGetDamage != null)
                MyPlayerGetDamage(actorModel);
            return GetActor(target);
        }

        /// <summary>
        /// The server's word on a hit the local player made.
        /// </summary>
        public PlaymateEntity DoHit(string target, int health, int armor, bool isHeadshot, AttackSide attackSide)
        {
            return DoHit(myPlayerManager_.model.persId, myPlayerManager_.model.SelectedArtikul, target, health, armor, isHeadshot, attackSide);
        }

        public PlaymateEntity GetActor(string persId)
        {
            PlaymateEntity actor;
            if (persId != null && actorsHolder_ != null && actorsHolder_.actors.TryGetValue(persId, out actor))
                return actor;
            return null;
        }

        public void ConsumableUseMessage(ConsumableUseMessageArgs args)
        {
            PlayerStatsModel model = GetModel(args.persId);
            if (model != null)
                model.HealthCurrent = args.health;
        }

        public void PlayerSyncStateMessage(PlayerSyncStateMessageArgs args)
        {
            PlayerStatsModel model = GetModel(args.persId);
            if (model != null)
                model.HealthCurrent = args.health;
        }

        private PlayerStatsModel GetModel(string persId)
        {
            if (persId == null)
                return null;
            if (persId == myPlayerManager_.model.persId)
                return myPlayerManager_.model;
            PlayerStatsModel model;
            if (playersHolder_ != null && playersHolder_.models.TryGetValue(persId, out model))
                return model;
            return null;
        }
    }
}
