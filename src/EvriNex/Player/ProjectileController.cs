/*
 * Fires the projectiles of one tool. It looks up the tool's artikul and projectile content, loads
 * the projectile, explosion and muzzle-flash assets, and launches instances from the view either
 * toward precomputed hit targets or as physics-driven bodies. Render must return true before
 * UpdateModel, because UpdateModel reads the projectile file holder that Render fills; UpdateModel
 * then builds the view and, in single or multiplayer states, subscribes to CombatInteraction. The
 * local player's shots go through ProjectileShot, other players' shots arrive through
 * OnProjectileShotMessage, and both run the same spawn, physics setup and launch steps on the one
 * pending instance held in projectileInstanse_.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Content;
using SolleTo.Sounds;
using EvriNex.Managers;
using EvriNex.Models;
using EvriNex.Fx;
using EvriNex.Content;
using SolleTo.Utils;
using SolleTo.Utils.Unity;
using SolleTo.GameStates;
using CraftyBundles;
using SolleTo.Infrastructure;
using SolleTo.Infrastructure.FileSystem;
using CraftyNetworkEngine;
using Extensions;
using CraftyVoxelEngine;
using CraftyVoxelEngine.FX;

namespace EvriNex.Player
{
    public class ProjectileController : IDisposable
    {
        /// <summary>
        /// Read-only zero vector used to reset direction_ at the start of each ProjectileShot.
        /// </summary>
        private readonly Vector3 _zeroVector = Vector3.zero;

        /// <summary>
        /// Euler angles copied onto projectileOrientation_, read only in the Item case of
        /// SendProjectile.
        /// </summary>
        public Vector3 orientation;
        /// <summary>
        /// Identifier compared against incoming shot messages; it must be non-null before such a
        /// message arrives, or the Equals call throws.
        /// </summary>
        public string persId_;

        private ArtikulsEntries artikulData_;
        private ProjectilesEntries projectileData_;
        private ProjectileView projectileView_;
        /// <summary>
        /// Instance prepared for the next shot; each send path sets it to null so that
        /// SpawnProjectile takes a fresh one on the following shot.
        /// </summary>
        private ProjectileInstance projectileInstanse_;
        private GameObject instance_;
        /// <summary>
        /// Helper child created under the model in UpdateModel, used only to turn orientation into
        /// a launch point for Item projectiles.
        /// </summary>
        private Transform projectileOrientation_;
        private GetSetFileManager getSetFileManager_;
        private FileHolder projectileFileHolder_;
        private FileHolder explosionFileHolder_;
        private FileHolder muzzleflashFileHolder_;
        private ParticleSystem muzzleParticle_;
        private VoxelInteractionEffects voxelInteractionEffects_;
        private PlayerCameraManager cameraManager_;
        private CombatInteraction combatInteraction_;
        private GameState gameState_;
        private InputManager inputManager_;
        /// <summary>
        /// Transform of the model's child named projectileFlash, if present; without it no muzzle
        /// flash is ever created.
        /// </summary>
        private Transform muzzleAnchor_;

        /// <summary>
        /// Voxel value passed to impact effects for Playmate and Shape hits; Render overwrites it
        /// with the engine's blood artikul id.
        /// </summary>
        private int bloodVoxelAtikulId_ = 12;
        private bool isPlayer_ = false;
        /// <summary>
        /// Time of the last accepted ProjectileShot; 0 means no shot yet, which skips the cooldown
        /// check.
        /// </summary>
        private float lastShotTime_ = 0;
        /// <summary>
        /// Launch direction set by ProjectileShot or OnProjectileShotMessage and then read by
        /// BeforeSendProjectile and SendProjectilePhysics.
        /// </summary>
        private Vector3 direction_ = Vector3.zero;
        /// <summary>
        /// Static, so ids increase across every controller; ProjectileShot pre-increments it, so
        /// the first id sent is 1.
        /// </summary>
        private static int projectileId_ = 0;
        /// <summary>
        /// Relays the view's CompleteAnimation event with the projectile object and the voxel key
        /// where it ended.
        /// </summary>
        public event Action<GameObject, VoxelKey> PojectileAnimationComplete;

        /// <summary>
        /// The tool id must exist in GameEngineContentMap.Artikuls, because artikulData_ is
        /// dereferenced right after the lookup. An unknown projectile id only leaves
        /// projectileData_ null, and the later methods check for that.
        /// </summary>
        public ProjectileController(int toolArtikulId, bool isPlayer)
        {
            this.isPlayer_ = isPlayer;
            GameEngineContentMap.Artikuls.TryGetValue(toolArtikulId, out this.artikulData_);
            ContentMap.Projectiles.TryGetValue(this.artikulData_.projectile_id, out this.projectileData_);
            Log.Info("[ProjectileController::ProjectileController] artikulData.id={0}, isPlayer={1}", this.artikulData_.id, isPlayer);

            this.Init();
        }

        private void Init()
        {
            // Fetched once here; ProjectileShot retries the camera lookup if the manager is still
            // null.
            SingletonManager.Get<PlayerCameraManager>(out this.cameraManager_);
            SingletonManager.Get<VoxelInteractionEffects>(out this.voxelInteractionEffects_);
        }

        /// <summary>
        /// Undoes what UpdateModel and shot setup did: unhooks the view event, returns the pending
        /// instance to its pool, drops whichever CombatInteraction subscription matches isPlayer_,
        /// and destroys the muzzle flash.
        /// </summary>
        public void Dispose()
        {
            if (this.projectileView_ != null)
            {
                this.projectileView_.CompleteAnimation -= HandlePojectileAnimationComplete;
            }

            if (this.projectileInstanse_ != null)
            {
                // The instance is released to its pool, then disposed, then forgotten, so a second
                // Dispose call skips this block.
                this.projectileInstanse_.pool.Release(this.projectileInstanse_);
                this.projectileInstanse_.Dispose();
                this.projectileInstanse_ = null;
            }

            if (this.combatInteraction_ != null)
            {
                if (this.isPlayer_)
                {
                    this.combatInteraction_.OnProjectileShotResponse -= this.OnProjectileShotResponse;
                }
                else
                {
                    this.combatInteraction_.OnProjectileShotMessage -= this.OnProjectileShotMessage;
                }
            }
            if (this.muzzleParticle_ != null)
            {
                UnityEngine.Object.Destroy(this.muzzleParticle_.gameObject);
                this.muzzleParticle_ = null;
            }

        }

        /// <summary>
        /// Resolves the explosion, projectile and muzzle-flash holders through GetSetFileManager
        /// and retries the manager lookup on each call. It returns true only when the artikul
        /// exists, the manager is available and a projectile holder was obtained; the explosion
        /// holder is requested only when projectile content exists.
        /// </summary>
        public bool Render()
        {
            if (this.getSetFileManager_ == null)
            {
                SingletonManager.TryGet<GetSetFileManager>(out this.getSetFileManager_);
            }
            if (this.projectileData_ != null && this.getSetFileManager_ != null)
            {
                this.getSetFileManager_.GetFx(out this.explosionFileHolder_, this.projectileData_.explosion_fx_id);
            }

            if (this.artikulData_ != null && this.getSetFileManager_ != null)
            {
                this.bloodVoxelAtikulId_ = GameEngineContentMap.EngineConstants.BLOOD_ARTIKUL_ID;
                this.getSetFileManager_.GetFx(out this.projectileFileHolder_, this.artikulData_.projectile);
                this.getSetFileManager_.GetFx(out this.muzzleflashFileHolder_, this.artikulData_.shot_fx_id);
                return this.projectileFileHolder_ != null;
            }

            return false;
        }

        /// <summary>
        /// Binds the controller to a spawned model. It creates the view from the projectile
        /// holder's address, spawns the first pending projectile, and adds the orientation helper
        /// and the muzzle anchor.
        /// </summary>
        public void UpdateModel(GameObject instance)
        {
            this.instance_ = instance;
            this.projectileView_ = new ProjectileView(this.projectileFileHolder_.fileGetter.Address, this.artikulData_.projectile);
            this.projectileView_.CompleteAnimation += this.HandlePojectileAnimationComplete;

            this.SpawnProjectile();

            // Parented with worldPositionStays false, so the helper starts at the model's origin
            // with identity local rotation.
            GameObject projectileOrientationGameObj = new GameObject("projectileOrientation_");
            this.projectileOrientation_ = projectileOrientationGameObj.transform;
            projectileOrientationGameObj.transform.SetParent(this.instance_.transform, false);

            GameObject muzzleAnchorGameObj = GameObjectUtils.FindChild(this.instance_, "projectileFlash");
            if(muzzleAnchorGameObj != null)
            {
                this.muzzleAnchor_ = muzzleAnchorGameObj.transform;
            }

            if (this.gameState_ == null)
            {
                SingletonManager.Get<GameState>(out this.gameState_);
            }
            // Combat events are hooked only in single or multiplayer states, only when projectile
            // content exists, and only while combatInteraction_ is unset; the local player listens
            // for shot responses, other players for shot messages.
            if (EnumUtils.Contains((int)GameStateType.SINGLE_OR_MULTIPLAYER_BIT, this.gameState_.type) && 
                this.projectileData_ != null && 
                this.combatInteraction_ == null)
            {
                SingletonManager.Get<CombatInteraction>(out this.combatInteraction_);

                if (this.isPlayer_)
                {
                    this.combatInteraction_.OnProjectileShotResponse += this.OnProjectileShotResponse;
                }
                else
                {
                    this.combatInteraction_.OnProjectileShotMessage += this.OnProjectileShotMessage;
                }
            }
        }

        /// <summary>
        /// Hit-scan send, which continues only when projectileData_ is null and a player model is
        /// given. StartHitting aims a ray from the camera for the local player, or from the pending
        /// projectile's pose otherwise. The method then sends one instance per entry of
        /// playerModel.projectiles, up to raycastEnemyResultCounts.
        /// </summary>
        public void SendProjectile(PlayerStatsModel playerModel, ArtikulsEntries artikul, float spreadAim)
        {
            if (this.projectileData_ != null || playerModel == null)
            {
                return;
            }
            if (this.combatInteraction_ == null)
            {
                SingletonManager.Get<CombatInteraction>(out this.combatInteraction_);
                if (this.combatInteraction_ == null)
                {
                    return;
                }
            }

            // A pending instance is needed before aiming, because the non-player branch reads its
            // position and forward vector.
            if (!SpawnProjectile())
            {
                return;
            }

            if (this.isPlayer_)
            {
                if (this.inputManager_ == null)
                {
                    SingletonManager.Get<InputManager>(out this.inputManager_);
                    if (this.inputManager_ == null)
                    {
                        return;
                    }
                }

                // The direction passes through the input target's screen point, while the origin
                // is the camera manager's transform position.
                Ray r = this.cameraManager_.PlayerCamera.ScreenPointToRay(this.inputManager_.Target);
                Vector3 fromPoint = this.cameraManager_.Transform.position;

                this.combatInteraction_.StartHitting(playerModel, artikul, fromPoint, r.direction, spreadAim);
            }
            else
            {
                Transform t = projectileInstanse_.gameObject.transform;
                this.combatInteraction_.StartHitting(playerModel, artikul, t.position, t.forward, spreadAim);
            }

            int targetCount = this.combatInteraction_.raycastEnemyResultCounts;
            // Every case sends the current instance and sets projectileInstanse_ to null, so
            // SpawnProjectile creates another one for the next target; the instance spawned above
            // serves the first target.
            for (int i = 0; i < targetCount; ++i)
            {
                ProjectileModel projectile = playerModel.projectiles[i];

                if (!SpawnProjectile())
                {
                    return;
                }

                Vector3 point = projectile.target;
                switch (projectile.type)
                {
                    case ProjectileType.Sky:
                        this.projectileView_.Send(this.projectileInstanse_, point, this.cameraManager_.Transform.rotation);
                        MakeMuzzleflashEffect();
                        this.projectileInstanse_ = null;
                        break;

                    case ProjectileType.Playmate:
                        // Playmate and Shape hits pass the blood value to impact effects, while
                        // Voxel hits pass the hit voxel's own value. Each value is copied to a
                        // local first, so the callback uses the value held at send time.
                        ushort playmateValue = (ushort)bloodVoxelAtikulId_;
                        this.projectileView_.Send
                        (
                            this.projectileInstanse_, 
                            point, 
                            this.cameraManager_.Transform.rotation, 
                            projectile.targetKey, 
                            () => { this.MakeEffects(point, playmateValue); }, projectile.parent
                        );
                        MakeMuzzleflashEffect();
                        this.projectileInstanse_ = null;
                        projectile.parent = null;
                        break;

                    case ProjectileType.Voxel:
                        ushort voxelValue = projectile.voxelValue;
                        this.projectileView_.Send
                        (
                            this.projectileInstanse_, 
                            point, 
                            this.cameraManager_.Transform.rotation, 
                            projectile.targetKey, 
                            () => { this.MakeEffects(point, voxelValue); }
                        );
                        MakeMuzzleflashEffect();
                        this.projectileInstanse_ = null;
                        break;

                    case ProjectileType.Shape:
                        ushort shapeValue = (ushort)bloodVoxelAtikulId_;
                        this.projectileView_.Send
                        (
                            this.projectileInstanse_, 
                            point, 
                            this.cameraManager_.Transform.rotation, 
                            projectile.targetKey, 
                            () => { this.MakeEffects(point, shapeValue); }
                        );
                        MakeMuzzleflashEffect();
                        this.projectileInstanse_ = null;
                        projectile.parent = null;
                        break;

                    case ProjectileType.Item:
                        // Setting eulerAngles gives the helper a world rotation, so orientation is
                        // in world space; the destination lies 50 units along it from the helper's
                        // position, and the model's target point is ignored.
                        this.projectileOrientation_.eulerAngles = this.orientation;
                        point = this.projectileOrientation_.position + this.projectileOrientation_.forward * 50f;
                        this.projectileView_.Send(this.projectileInstanse_, point);
                        MakeMuzzleflashEffect();
                        this.projectileInstanse_ = null;
                        break;
                }
            }
        }

        /// <summary>
        /// Takes a new instance from the view only when none is pending, then reports whether one
        /// is pending. Exceptions are logged and count as failure, so every caller just abandons
        /// the shot.
        /// </summary>
        public bool SpawnProjectile()
        {
            try
            {
                if (this.projectileInstanse_ == null && this.projectileView_ != null)
                {
                    this.projectileInstanse_ = this.projectileView_.Instantiate(this.instance_, this.projectileFileHolder_);
                }

                return this.projectileInstanse_ != null;
            }
            catch (Exception e)
            {
                Log.Info("ProjectileController::SpawnProjectile > {0}", e.Message);
            }

            return false;
        }

        /// <summary>
        /// Impact-effect callback. hitting is true when the tool's cooldown is at least one second:
        /// a cooldown of 1.5 gives true, 0.2 gives false.
        /// </summary>
        private void MakeEffects(Vector3 point, ushort value)
        {
            if (this.voxelInteractionEffects_ != null)
            {
                bool hitting = this.artikulData_.cooldown >= 1.0f;
                this.voxelInteractionEffects_.MakeEffects(point, value, hitting, false);
            }
        }

        private void HandlePojectileAnimationComplete(GameObject obj, VoxelKey endKey)
        {
            this.PojectileAnimationComplete.SafeInvoke(obj, endKey);
        }

        /// <summary>
        /// Physics shot for the local player, ignored by controllers of other players. It enforces
        /// the artikul cooldown, chooses a direction, reports the shot to CombatInteraction with a
        /// new id, and launches the projectile at once.
        /// </summary>
        public void ProjectileShot(ProjectileModel projectile)
        {
            if (!this.isPlayer_)
            {
                return;
            }

            if (!SpawnProjectile())
            {
                return;
            }

            // Example: with cooldown 0.5, a last shot at 10.0 and the time now at 10.3, the gap
            // 0.3 is below 0.5, so the shot is refused and lastShotTime_ stays at 10.0.
            if (this.lastShotTime_ > 0 && UnityEngine.Time.time - this.lastShotTime_ < this.artikulData_.cooldown)
            {
                Log.Error("[ProjectileController::ProjectileShot] Are you crazy, dude?! (artikulId: {0})", this.artikulData_.id);
                return;
            }
            this.lastShotTime_ = UnityEngine.Time.time;

            this.direction_ = this._zeroVector;
            // Sky shots aim along the weapon camera's forward vector. Other shots aim from the
            // pending projectile toward the model's target, so the vector's length is the
            // distance, and only SendProjectilePhysics normalises it.
            if (projectile.type == ProjectileType.Sky || this.projectileInstanse_ == null)
            {
                if (this.cameraManager_ == null)
                {
                    SingletonManager.TryGet<PlayerCameraManager>(out this.cameraManager_);
                }
                if (this.cameraManager_ == null)
                {
                    Log.Error("[ProjectileController::ProjectileShot] >>> 1 cameraManager_ is null???");
                    return;
                }

                this.direction_ = this.cameraManager_.WeaponCamera.transform.forward;
            }
            else
            {
                this.direction_ = projectile.target - this.projectileInstanse_.gameObject.transform.position;
            }

            if (this.combatInteraction_ == null)
            {
                SingletonManager.TryGet<CombatInteraction>(out this.combatInteraction_);
            }
            if (this.combatInteraction_ == null)
            {
                Log.Error("[ProjectileController::ProjectileShot] >>> 2 combatInteraction_ is null???");
                return;
            }

            // The id is incremented before use, and the same value then tags the local instance in
            // ProjectileShotProcess.
            this.combatInteraction_.StartProjectileShot(++projectileId_, this.direction_);

            this.ProjectileShotProcess(projectileId_);
        }

        private void OnProjectileShotResponse(int playerProjectileId)
        {

        }

        /// <summary>
        /// Launch sequence shared with OnProjectileShotMessage: spawn, configure physics, tag and
        /// detach, apply force, then set the lifetime. Each step needs projectileInstanse_ to be
        /// set, and AfterSendProjectile clears it at the end.
        /// </summary>
        private void ProjectileShotProcess(int playerProjectileId)
        {
            if (!this.SpawnProjectile())
            {
                return;
            }

            if (!this.SetupProjectilePhysics())
            {
                return;
            }

            this.BeforeSendProjectile(playerProjectileId);

            this.SendProjectilePhysics();

            this.AfterSendProjectile(this.projectileInstanse_);
        }

        /// <summary>
        /// Replays another player's shot. Only messages for this controller's persId are handled;
        /// the message supplies the direction, and its projectile id and persId tag the instance.
        /// </summary>
        private void OnProjectileShotMessage(ProjectileShotMessageArgs args)
        {
            if (!this.persId_.Equals(args.persId))
            {
                return;
            }

            this.direction_ = args.direction;

            if (!this.SpawnProjectile())
            {
                return;
            }

            if (!this.SetupProjectilePhysics())
            {
                return;
            }

            this.BeforeSendProjectile(args.projectileId, args.persId);

            this.SendProjectilePhysics();

            this.AfterSendProjectile(this.projectileInstanse_);
        }

        /// <summary>
        /// Prepares the pending instance's ProjectilePhysics: reuses the component or adds one,
        /// keeps it disabled until launch, sizes the collider from content, and builds a voxel
        /// rigid body. Returns false, after a warning, when the content, the instance or its
        /// GameObject is missing.
        /// </summary>
        private bool SetupProjectilePhysics()
        {
            if (this.projectileData_ == null)
            {
                Log.Warning("[ProjectileController::SetupProjectilePhysics] >>> 1 projectileData_ == null, artikulId:{0}", this.artikulData_.id);
                return false;
            }
            if (this.projectileInstanse_ == null)
            {
                Log.Warning("[ProjectileController::SetupProjectilePhysics] >>> 2 projectileInstanse_ == null, artikulId:{0}", this.artikulData_.id);
                return false;
            }
            if (this.projectileInstanse_.gameObject == null)
            {
                Log.Warning("[ProjectileController::SetupProjectilePhysics] >>> 3 projectileInstanse_.gameObject == null, artikulId:{0}", this.artikulData_.id);
                return false;
            }

            this.projectileInstanse_.physics = this.projectileInstanse_.gameObject.GetComponent<ProjectilePhysics>();
            if (this.projectileInstanse_.physics == null)
            {
                this.projectileInstanse_.physics = this.projectileInstanse_.gameObject.AddComponent<ProjectilePhysics>();
            }

            this.projectileInstanse_.physics.SetEnable(false);
            this.projectileInstanse_.physics.SetSize(new Vector3(
                this.projectileData_.collider_x,
                this.projectileData_.collider_y,
                this.projectileData_.collider_z
            ));
            // explosive is true when explosion_touch is 0; the same flag goes to the rigid body
            // and to the contact handler.
            bool explosive = this.projectileData_.explosion_touch == 0;
            this.projectileInstanse_.physics.voxelRigidbody = new SuperVoxelRigidBody(
                        projectileData_.gravity,
                        GameEngineContentMap.PlayerSettings.fallSpeedMax,
                        projectileData_.height,
                        projectileData_.radius,
                        explosive
            );

            // On contact, both sides show the explosion, but only the local player also reports
            // the hit point and projectile id to CombatInteraction.
            var physicsHandler = new Action<int, Vector3>((playerProjectileId, point) => {
                if (this.isPlayer_)
                {
                    this.MakeExplosionEffect(point);
                    this.combatInteraction_.StartProjectileHit(playerProjectileId, point, this.artikulData_);
                }
                else
                {
                    this.MakeExplosionEffect(point);
                }
            });

            this.projectileInstanse_.physics.SetOnContactHandler(physicsHandler, explosive);

            return true;
        }

        /// <summary>
        /// Tags the instance with its id and persId (null for local shots) and links it to its
        /// physics. It then marks it free in its pool, detaches it into world space while keeping
        /// its pose, turns it toward direction_, activates it and moves it to the weapons layer.
        /// </summary>
        private void BeforeSendProjectile(int playerProjectileId, string persId = null)
        {
            this.projectileInstanse_.persId = persId;
            this.projectileInstanse_.id = playerProjectileId;
            this.projectileInstanse_.physics.SetProjectileInstance(this.projectileInstanse_);
            this.projectileInstanse_.pool.MarkFree(this.projectileInstanse_);
            this.projectileInstanse_.gameObject.transform.SetParent(null, true);
            this.projectileInstanse_.gameObject.transform.rotation = Quaternion.LookRotation(this.direction_);
            this.projectileInstanse_.gameObject.SetActive(true);
            GameObjectUtils.SetLayer(this.projectileInstanse_.gameObject, BaseLayer.WEAPONS);
        }

        /// <summary>
        /// Physics is enabled only after BeforeSendProjectile has placed and rotated the object.
        /// The force is starting_speed along the normalised direction, so the direction's length
        /// has no effect.
        /// </summary>
        private void SendProjectilePhysics()
        {
            this.MakeMuzzleflashEffect();

            this.projectileInstanse_.physics.SetEnable(true);
            this.projectileInstanse_.physics.voxelRigidbody.AutoUpdate(this.projectileInstanse_.gameObject.transform);
            this.projectileInstanse_.physics.voxelRigidbody.AddForce(this.direction_.normalized * this.projectileData_.starting_speed);
        }

        /// <summary>
        /// Lifetime comes from content. When it is 0, it becomes weapon_range / starting_speed
        /// (range 100 at speed 50 gives 2 seconds), or 10 seconds when the speed is not positive.
        /// Clearing projectileInstanse_ lets the next shot spawn a new instance.
        /// </summary>
        private void AfterSendProjectile(ProjectileInstance instance)
        {
            float lifetime = this.projectileData_.lifetime;
            if (lifetime == 0)
            {
                if (this.projectileData_.starting_speed > 0.0f)
                {
                    lifetime = this.artikulData_.weapon_range / this.projectileData_.starting_speed;
                }
                else
                {
                    lifetime = 10f;
                }
            }
            this.projectileInstanse_.physics.SetLifeTime(lifetime);

            this.projectileInstanse_ = null;
        }

        /// <summary>
        /// The visual is created only when the explosion bundle is loaded, preferring
        /// RenderHierarchyUtils instantiation, and a two-second timer destroys it. The explosion
        /// sound plays even without the visual, and any exception is logged rather than propagated
        /// into the contact handler.
        /// </summary>
        private void MakeExplosionEffect(UnityEngine.Vector3 point)
        {
            try
            {
                if (this.explosionFileHolder_ != null && this.explosionFileHolder_.fileGetter.State == LoadState.Loaded)
                {
                    GameObject explosion = null;
                    if (!RenderHierarchyUtils.TryInstansiate(this.explosionFileHolder_.loadedAssetBundle, out explosion))
                    {
                        explosion = this.explosionFileHolder_.Instantiate() as GameObject;
                    }
                    explosion.transform.position = point;
                    UnityTimer lifetimeTimer = new UnityTimer(2f, true, false);
                    lifetimeTimer.Completeted += () => {
                        UnityEngine.Object.Destroy(explosion);
                    };
                }
                SoundProvider.PlayGroupSound3D(point, this.projectileData_.explosion_sound_group_id);
            }
            catch (Exception e)
            {
                Log.Exception(e);
            }
        }

        /// <summary>
        /// Creates the muzzle flash once, attached to the anchor with its pose and layer, and
        /// reuses it afterwards. It replays only when the particle system has stopped, so rapid
        /// shots do not restart a flash that is still running.
        /// </summary>
        private void MakeMuzzleflashEffect()
        {
            if (this.muzzleParticle_ == null && this.muzzleAnchor_ != null && muzzleflashFileHolder_ != null && muzzleflashFileHolder_.fileGetter.State == LoadState.Loaded)
            {
                GameObject muzzleflash = null;
                if (!RenderHierarchyUtils.TryInstansiate(this.muzzleflashFileHolder_.loadedAssetBundle, out muzzleflash))
                {
                    muzzleflash = this.muzzleflashFileHolder_.Instantiate() as GameObject;
                }
                this.muzzleParticle_ = muzzleflash.GetComponent<ParticleSystem>();
                Transform t = muzzleflash.transform;
                t.position = this.muzzleAnchor_.position;
                t.rotation = this.muzzleAnchor_.rotation;
                t.SetParent(this.muzzleAnchor_);
                GameObjectUtils.SetLayer(muzzleflash, this.muzzleAnchor_.gameObject.layer);
            }
            if (this.muzzleParticle_ != null)
            {
                if (this.muzzleParticle_.isStopped)
                {
                    this.muzzleParticle_.Play();
                }
            }
        }
    }
}
