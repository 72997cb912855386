/*
 * Steers the local player toward an enemy whose screen-space box contains the input center, when
 * auto-aim is on and a ranged weapon is held. Each LateUpdate it scans visible, living players
 * outside the own team, builds a distance-scaled rectangle around each projected aim point, and
 * locks onto the first whose box holds the center if no target is locked yet. While locked, it
 * lerps the player transform's yaw and the camera transform's pitch toward the target. HUD events
 * supply scope zoom, current weapon, firing state and whether an enemy is under the crosshair.
 * Death, removal, leaving the box, going off screen, range or a large look delta clear the target.
 */
using System;
using SolleTo.Infrastructure;
using EvriNex.Content;
using EvriNex.Gui;
using EvriNex.Models;
using EvriNex.Player;
using UnityEngine;
using Screen = UnityEngine.Screen;

namespace EvriNex
{
    public class AutoAimController : Singleton
    {
        /// <summary>
        /// Overwritten from persisted user settings in OnDataLoaded.
        /// </summary>
        public bool useAutoAim = true;
        
        /// <summary>
        /// A look delta above this, passed to CheckForDisableByLook, drops the target.
        /// </summary>
        public float disableDelta = 4f;
        /// <summary>
        /// Together with hitDistance this sets the allowed depth range; outside 0.85 to 20 the
        /// target counts as unreachable.
        /// </summary>
        public float disableDistance = 0.85f;
        public float hitDistance = 20f;
        /// <summary>
        /// Percentage of the scaled rect size kept in CreateRect; 65 keeps 65 percent.
        /// </summary>
        public float rectPercent = 65f;
        /// <summary>
        /// Height added to a target's position before projecting or aiming, so the aim point sits
        /// above the model's base position.
        /// </summary>
        public float rectDiff = 1.3f;
        /// <summary>
        /// Lerp rate used only by FollowTheTargetOld.
        /// </summary>
        public float velocity = 30f;
        /// <summary>
        /// minDistance and maxDistance bound the depth scaling in CreateRect.
        /// </summary>
        public float minDistance = 9f;
        public float maxDistance = 20f;
        public bool debugRect;
        /// <summary>
        /// Both rect sizes are replaced in OnDataLoaded by content values scaled to the screen.
        /// </summary>
        public Vector2 rectSize = new Vector2(120, 150);
        public Vector2 aimReductionRectSize = new Vector2(360, 400);
        /// <summary>
        /// FollowTheTarget rotates player around Y and camera around X; if either is null, nothing
        /// is followed.
        /// </summary>
        public Transform player;
        public Transform camera;
        
        private UnityEvent unityEvent_;
        private CameraManager cameraManager_;
        private InputManager inputManager_;
        private PlayerModelsHolder playersHolder_;
        private GameEngineHudBroadcaster hudBroadcaster_;
        private CombatInteraction combatInteraction_;
        
        /// <summary>
        /// Locked target; set only while it is null, and cleared by DisableAutoAim.
        /// </summary>
        private PlayerStatsModel _target;
        /// <summary>
        /// Rebuilt on every scan; holds the locked target, not the scanned model, when the center
        /// is also inside the larger reduction rect.
        /// </summary>
        private PlayerStatsModel _targetForReductionAim;
        private PlayerStatsModel _currentModel;
        /// <summary>
        /// World distance from camera to aim point, refreshed by FollowTheTarget and read by the
        /// range check and CalculateShift.
        /// </summary>
        private float _targetDistance;
        private bool _autoAimActive;
        /// <summary>
        /// True while the HUD reports an enemy under the crosshair; only then does a small look
        /// delta recompute the shift.
        /// </summary>
        private bool _snap;
        public Vector3 _zeroShift = Vector3.zero;
        /// <summary>
        /// Offset whose Y part is added to the aim direction, keeping a manual correction the user
        /// made; reset to _zeroShift on disable.
        /// </summary>
        public Vector3 _shift = Vector3.zero;
        private Rect _rect = new Rect();
        /// <summary>
        /// Scope multiplier on rect size; 1 without a scope.
        /// </summary>
        private float _zoom = 1f;
        private LookingAt _lookingAt;
        private ArtikulsEntries _currentWeapon;
        private bool isFiring;

        public PlayerStatsModel target
        {
            get { return _target; }
        }
        
        public PlayerStatsModel targetForReductionAim
        {
            get { return _targetForReductionAim; }
        }
        
        private bool isValidWeapon => combatInteraction_ != null && combatInteraction_.IsRangedWeapon;

        public override void Init()
        {
            // Required singletons use Get; the players holder and combat interaction use TryGet,
            // and later code checks them for null.
            SingletonManager.Get(out unityEvent_);
            SingletonManager.Get(out cameraManager_);
            SingletonManager.Get(out inputManager_);
            SingletonManager.Get(out hudBroadcaster_);
            SingletonManager.TryGet(out playersHolder_);
            SingletonManager.TryGet(out combatInteraction_);
        }

        public override void OnDataLoaded()
        {
            unityEvent_.Subscribe(UnityEventType.LateUpdate, OnUpdate);
            hudBroadcaster_.OnLookAtInteractive += OnLookAtInteractive;
            hudBroadcaster_.OnActiveSlotChanged += OnActiveSlotChanged;
            hudBroadcaster_.OnZoomScopeChanged += OnZoomScopeChanged;
            hudBroadcaster_.OnActionButtonPressed += HandleActionButtonPressing;
            hudBroadcaster_.OnActionButtonReleased += HandleActionButtonReleasing;
            hudBroadcaster_.OnMyPlayerDied += HandlePlayerDeath;
            if (playersHolder_ != null) playersHolder_.ModelRemoved += OnModelRemoved;
            PlayerStatsModel.OnDiedWithModel += OnDiedWithModel;
            var userSettings = PersistanceManager.Get<PersistanceUserSettings>();
            useAutoAim = userSettings.isUseAutoAim;
            
            // Content sizes are for a 1920x1080 reference; on 1280x720 the scale is about 0.667,
            // so a width of 120 becomes 80.
            Vector2 scale = new Vector2(UnityEngine.Screen.width / 1920f, UnityEngine.Screen.height / 1080f);
            
            rectSize.x = GameEngineContentMap.PlayerSettings.aimRectWidth * scale.x;
            rectSize.y = GameEngineContentMap.PlayerSettings.aimRectHeight * scale.y;
            aimReductionRectSize.x = GameEngineContentMap.PlayerSettings.aimReductionRectWidth * scale.x;
            aimReductionRectSize.y = GameEngineContentMap.PlayerSettings.aimReductionRectHeight * scale.y;
        }

        private void OnLookAtInteractive(LookAtEventArgs args)
        {
            // Snap turns on only on the transition into looking at an enemy and off only on
            // leaving it.
            if (_lookingAt != LookingAt.Enemy && args.LookingAt == LookingAt.Enemy)
            {
                _snap = true;
            }
            
            if (_lookingAt == LookingAt.Enemy && args.LookingAt != LookingAt.Enemy)
            {
                _snap = false;
            }
            
            _lookingAt = args.LookingAt;
        }
        
        private void OnActiveSlotChanged(int artikulSlotType, ArtikulsEntries artikulData)
        {
            _currentWeapon = artikulData;
        }
        
        private void OnZoomScopeChanged(BoolEventArguments obj)
        {
            if (obj.Value && _currentWeapon != null)
            {
                // A nonzero weapon_fov widens or narrows the target boxes while scoped; zero falls
                // back to 1.
                _zoom = _currentWeapon.weapon_fov != 0 ? _currentWeapon.weapon_fov : 1;
            }
            else
            {
                _zoom = 1f;
            }
        }

        public override void Dispose()
        {
            unityEvent_.Unsubscribe(UnityEventType.LateUpdate, OnUpdate);
            hudBroadcaster_.OnLookAtInteractive -= OnLookAtInteractive;
            hudBroadcaster_.OnActiveSlotChanged -= OnActiveSlotChanged;
            hudBroadcaster_.OnZoomScopeChanged -= OnZoomScopeChanged;
            hudBroadcaster_.OnActionButtonPressed -= HandleActionButtonPressing;
            hudBroadcaster_.OnActionButtonReleased -= HandleActionButtonReleasing;
            hudBroadcaster_.OnMyPlayerDied -= HandlePlayerDeath;
            if (playersHolder_ != null) playersHolder_.ModelRemoved -= OnModelRemoved;
            PlayerStatsModel.OnDiedWithModel -= OnDiedWithModel;
        }

        private void HandleActionButtonPressing(BoolEventArguments arg)
        {
            isFiring = true;
        }

        private void HandleActionButtonReleasing(BoolEventArguments arg)
        {
            isFiring = false;
        }

        private void HandlePlayerDeath()
        {
            isFiring = false;
        }

        private void OnModelRemoved(string persId)
        {
            // Only the removal of the locked target clears auto-aim.
            if (target != null && target.persId.Equals(persId))
            {
                DisableAutoAim();
            }
        }

        private void OnDiedWithModel(PlayerStatsModel model)
        {
            if (target != null && target.persId.Equals(model.persId))
            {
                DisableAutoAim();
            }
        }
        
        public bool IsActive()
        {
            return _autoAimActive;
        }

        public void DisableAutoAim()
        {
            _autoAimActive = false;
            _shift = _zeroShift;
            _target = null;
        }

        /// <summary>
        /// The scan runs in both branches, so a target can be locked and the reduction target is
        /// kept current even while following is off.
        /// </summary>
        private void OnUpdate()
        {
            if (useAutoAim && isValidWeapon)
            {
                CheckAutoAimZones();
                FollowTheTarget();
                CheckForDisableByDistance();
                CheckForDisableByDead();
            }
            else
            {
                CheckAutoAimZones();
            }
        }

        /// <summary>
        /// Returns true only for a non-null target outside the allowed range, e.g. distance 25 is
        /// above 20; a null target gives false.
        /// </summary>
        private bool IsTargetUnreachable(PlayerStatsModel target, float distance)
        {
            if (target != null)
            {
                if (distance < disableDistance || distance > hitDistance)
                {
                    return true;
                }
            }

            return false;
        }

        private void CheckAutoAimZones()
        {
            // Cleared first, so it stays null when no box contains the center.
            _targetForReductionAim = null;
            
            // Without a players holder there is nothing to scan, and the current target is left as
            // it is.
            if (playersHolder_ == null) return;
            
            _currentModel = null;

            foreach (var item in playersHolder_.models)
            {
                var current = item.Value;

                if (!current.visibility.ByPlayerCamera
                    || !current.visibility.ByVoxel
                    || current.InMyPlayerTeam
                    || current.IsDead) continue;

                var targetPosition = current.InterpolatedPosition;
                targetPosition.y += rectDiff;

                var screenPos = cameraManager_.PlayerCamera.WorldToScreenPoint(targetPosition);
                // Screen z is the depth in world units in front of the camera; negative means
                // behind it.
                var distance = screenPos.z;

                _rect = CreateRect(rectSize, screenPos);

                if (_rect.Contains(inputManager_.Center))
                {
                    _currentModel = current;

                    // The model is recorded as under the center before the range check, even if it
                    // is then skipped.
                    if (IsTargetUnreachable(_currentModel, distance))
                    {
                        continue;
                    }
                                        
                    if (combatInteraction_ != null && combatInteraction_.LookingAt != LookingAt.Voxel && CheckReductionAimZone(screenPos))
                    {
                        // Holds _target as it is at this moment, so it is still null on the pass
                        // that first locks a target.
                        _targetForReductionAim = _target;
                    }
                    else
                    {
                        _targetForReductionAim = null;
                    }
                    
                    if (_target == null)
                    {
                        SetTarget(current);
                        // Scanning stops at the first lock, so later models are not examined in
                        // this frame.
                        break;
                    }
                }
                else
                {
                    // Leaving the box releases the lock only for the locked model itself.
                    if (_target == current)
                    {
                        DisableAutoAim();
                    }
                }
            }
        }

        private bool CheckReductionAimZone(Vector3 screenPos)
        {
            var rect = CreateRect(aimReductionRectSize, screenPos);

            return rect.Contains(inputManager_.Center);
        }

        /// <summary>
        /// Scales a base size by depth, rectPercent and scope zoom, and centers it on the screen
        /// point. With depth 18, zoom is 9/18 = 0.5, inside the clamp range 0.45 to 9; a 120x150
        /// size becomes 60x75, then 39x48.75 at 65 percent. Depth 0 clamps to 9; negative depth
        /// clamps to 0.45.
        /// </summary>
        private Rect CreateRect(Vector2 rectSize, Vector3 screenPos)
        {
            var rect = new Rect();
            
            var distance = screenPos.z;
            
            var zoom = minDistance / distance;
            zoom = Mathf.Clamp(zoom, minDistance / maxDistance, minDistance);

            var r = rectSize * zoom;
            var factor = r * rectPercent * 0.01f * _zoom;

            rect.x = screenPos.x - factor.x * 0.5f;
            // Screen points count y from the bottom, so y is mirrored with Screen.height and the
            // top edge is found by subtracting half the height.
            rect.y = Screen.height - screenPos.y - 0.5f * factor.y;
            rect.width = factor.x;
            rect.height = factor.y;

            return rect;
        }

        private void SetTarget(PlayerStatsModel model)
        {
            _target = model;
            _autoAimActive = true;
        }

        /// <summary>
        /// Rotates the camera transform directly toward the raw position, at the velocity rate.
        /// </summary>
        private void FollowTheTargetOld()
        {
            if (_target == null) return;

            var direction = _target.Position;
            direction.y += rectDiff;

            var targetDir = direction - cameraManager_.Transform.position;
            _targetDistance = targetDir.magnitude;
            
            var lookRotation = Quaternion.LookRotation(targetDir);

            cameraManager_.Transform.rotation = Quaternion.Lerp(
                cameraManager_.Transform.rotation,
                lookRotation,
                Time.deltaTime * velocity);

        }
        
        private void FollowTheTarget()
        {
            if (_target == null || cameraManager_.Transform == null || camera == null || player == null) return;

            // A target off screen releases the lock instead of turning toward it.
            if (!cameraManager_.ExistOnScreen(_target.InterpolatedPosition))
            {
                DisableAutoAim();
                return;
            }
            
            var direction = _target.InterpolatedPosition;
            direction.y += rectDiff;

            var targetDir = direction - cameraManager_.Transform.position;
            _targetDistance = targetDir.magnitude;
            

            // Only the Y part of the shift is applied, raising or lowering the aim by the user's
            // correction.
            var rotation = new Vector3(targetDir.x, targetDir.y + _shift.y, targetDir.z);
            
            var lookRotation = Quaternion.LookRotation(rotation);

            var currentRotation = cameraManager_.Transform.localRotation;
            // The look rotation is expressed relative to the camera's current local rotation, so
            // its Euler angles give the remaining yaw and pitch to turn.
            var relativeRotation = Quaternion.Inverse(currentRotation) * lookRotation;

            var lookAngles = relativeRotation.eulerAngles;

            // Yaw is applied to the player body and pitch to the camera, each as a delta on its
            // current local rotation.
            var playerRotation = player.localRotation * Quaternion.Euler(0, lookAngles.y, 0);
            var cameraRotation = camera.localRotation * Quaternion.Euler(lookAngles.x, 0, 0);

            // The distance has already been updated, so range checks still run even when nothing
            // rotates here.
            if (inputManager_.MobileInput == null) return;
            
            // Auto-aim rotates only while the user is not turning manually, or while firing.
            if (!inputManager_.MobileInput.HasRotate || isFiring)
            {    
                player.localRotation = Quaternion.Lerp(
                    player.localRotation,
                    playerRotation,
                    Time.deltaTime * global::Content.ContentMap.GameConstants.AUTOAIM_SPEED);    
            }
                        
            
            if (!inputManager_.MobileInput.HasRotate || isFiring)
            {
                camera.localRotation = Quaternion.Lerp(
                    camera.localRotation,
                    cameraRotation,
                    Time.deltaTime * global::Content.ContentMap.GameConstants.AUTOAIM_SPEED);    
            }
        }

        private void CheckForDisableByDead()
        {
            if (_target == null) return;

            if (_target.IsDead)
            {
                DisableAutoAim();
            }
        }

        private void CheckForDisableByDistance()
        {
            if (IsTargetUnreachable(_target, _targetDistance))
            {
                DisableAutoAim();
            }
        }

        /// <summary>
        /// Called from outside with the size of the user's look change. Above disableDelta (4) it
        /// drops the target; a smaller positive delta while snapped recomputes the shift; zero does
        /// nothing.
        /// </summary>
        public void CheckForDisableByLook(float delta)
        {
            if (!useAutoAim) return;

            if (delta > disableDelta)
            {
                DisableAutoAim();
            }
            else if (delta > 0f)
            {
                if (_snap)
                {
                    CalculateShift();
                }
            }
        }

        /// <summary>
        /// Compares the ray through the input center, stretched to the last target distance, with
        /// the vector to the aim point. If that ray ends 0.5 above the aim point, shift.y is 0.5,
        /// and FollowTheTarget then aims that much higher. It depends on _targetDistance from an
        /// earlier FollowTheTarget call.
        /// </summary>
        private void CalculateShift()
        {
            if (_target == null) return;

            var targetPosition = _target.InterpolatedPosition;
            targetPosition.y += rectDiff;
            var targetDir = targetPosition - cameraManager_.Transform.position;

            var userRay = cameraManager_.PlayerCamera.ScreenPointToRay(inputManager_.Center);
            var userVector = userRay.direction * _targetDistance;

            _shift = userVector - targetDir;
        }
    }
}
