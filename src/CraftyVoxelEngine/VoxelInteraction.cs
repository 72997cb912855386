/*
 * Turns the view ray and player input into digging, building, interactive clicks and projectile
 * hits on voxels. Each Update, ProcessRaycastHit refreshes rayHit and the `current` snapshot and
 * recomputes tool damage through the GetToolDamage delegate; UnityUpdate then starts or stops
 * digging from tryDigging and whether the hit was direct. Input handlers set flags or call
 * TryClickInteract, TryBuild and PopVoxel, and the hand-hit callback applies damage through the
 * voxel controller manager. Init must run before any of this: it resolves singletons, subscribes
 * handlers and sets ready, and Dispose reverses most of that. Failed dig checks store a pending
 * violation that is only reported when a hand hit fails.
 */
using UnityEngine;
using System.Collections.Generic;
using SolleTo.Infrastructure;
using CraftyNetworkEngine;
using Extensions;

namespace CraftyVoxelEngine {
	public class VoxelInteraction : System.IDisposable {
		/// <summary>
		/// Fills the damage, delay and projectile flag for the given voxel data; zero damage turns
		/// digging off, and the delay is later multiplied by delayExtra_.
		/// </summary>
		public delegate void GetToolDamage(VoxelData data, out int Damage, out float Delay, out bool projectile);
		public delegate bool CanBuildMethod(out ushort y);

		/// <summary>
		/// Snapshot of the voxel under the view ray, rewritten every Update; Watch stays true only
		/// when the ray hit and settings has data for the value.
		/// </summary>
		public class CurrentVoxelData {
			public bool Watch;
			public Vector3 Point;
			public ushort Value;
			public byte Rotation;
			public VoxelData Data;
			public VoxelKey GlobalKey;
		}

		/// <summary>
		/// Pointer travel limit between hold start and current position, compared in ValidateHold.
		/// </summary>
		private float digStartDistance_ = 20.0f;
		/// <summary>
		/// Multiplier on the tool delay, e.g. a tool delay of 0.4 becomes 0.8.
		/// </summary>
		private float delayExtra_ = 2.0f;

		// Readonly data accessors
		public CurrentVoxelData current { get; private set; }
		public VoxelRaycastHit rayHit { get; private set; }
		public bool Digging { get; private set; }

		/// <summary>
		/// True until Init sets ready, and whenever enabled is false.
		/// </summary>
		private bool disabled {
			get { return !(ready && enabled); }
		}

		// Game data
		public bool canDig = true;
		public bool ready = false;
		public bool enabled = true;
		public VoxelCore core;
		public VoxelSettings settings;
		public VoxelEvents voxelEvents;
		public VoxelActions voxelActions;

		// EngineLinks
		private VoxelAccess voxelAccess_;
		private RaycastManager raycastManager_;
		private PermanentUnityEvent unityEvent_;
		private VoxelControllerManager voxelControllerManager_;
		private IEnviromentOnline environmentOnline_;

		//GameMode wasClassicMode part
		public bool hideNseekMode = false;
		public bool levelMode = false;

		public event System.Action DigStarted;
		public event System.Action DigEnded;
		public event System.Action HitHappened;
		public event System.Action<VoxelEventArgs> VoxelDestroyed;
		public event System.Action<VoxelEventArgs> VoxelBuilt;
		public event System.Action<InteractiveVoxelArgs> InteractiveVoxelClicked;


		// Буфферы дигать/ставить
		private bool tryDigging = false;
		/// <summary>
		/// Set by SingleHit so the next hand-hit callback only ends the swing animation instead of
		/// damaging a voxel.
		/// </summary>
		private bool singleHitAnimation = false;

		public ushort buildVoxelId = 0;

		/// <summary>
		/// Set after a build that had VoxelBuilt subscribers (outside levelMode); blocks further
		/// builds until a remote voxel-created event or ResetLockBuild clears it.
		/// </summary>
		private bool lockBuild_ = false;

		private int currentDamage_ = 0;
		private bool digAvailable_ = false;
		private float currentDelay_ = 0;
		private bool projectile_;

		private CanBuildMethod instrumentCanBuild_;
		private GetToolDamage getToolDamage_; 

		private VoxelAccessViolationType currentMessageType_ = VoxelAccessViolationType.Undefined;
		private List<VoxelAccessViolationType> accessValidations_;

		private List<IDynamicObstacle> dynamicObstacles_;

		/// <summary>
		/// True when the main ray missed and the low or back ray supplied the hit; such hits cannot
		/// dig.
		/// </summary>
		private bool indirectCast_ = false;

		/// <summary>
		/// TryGet lets construction succeed before the singletons exist; Init resolves them again
		/// with Get.
		/// </summary>
		public VoxelInteraction () { 
			current = new CurrentVoxelData();

			SingletonManager.TryGet(out unityEvent_);
			SingletonManager.TryGet(out voxelAccess_);
			SingletonManager.TryGet(out raycastManager_);
			SingletonManager.TryGet(out voxelControllerManager_);
			SingletonManager.TryGet(out environmentOnline_);


			accessValidations_ = new List<VoxelAccessViolationType>();
			dynamicObstacles_ = new List<IDynamicObstacle>();

			enabled = true;
			canDig = true;
		}


		public void Init () {
			SingletonManager.Get(out unityEvent_);
			SingletonManager.Get(out voxelAccess_);
			SingletonManager.Get(out raycastManager_);
			SingletonManager.Get(out voxelControllerManager_);
			SingletonManager.Get(out environmentOnline_);

			// Removing before adding keeps a single subscription if Init runs more than once.
			voxelControllerManager_.VoxelDestroyed -= HandleVoxelDestroyed;
			voxelControllerManager_.VoxelDestroyed += HandleVoxelDestroyed;

			environmentOnline_.OnVoxelCreated += HandleVoxelCreated;
			environmentOnline_.OnVoxelDestroyed += HandleVoxelDestroyed;

			unityEvent_.Subscribe(UnityEventType.Update, UnityUpdate);

			ready = true;

			hideNseekMode = false;
			levelMode = false;
			lockBuild_ = false;

			indirectCast_ = false;
		}

		public void Dispose() {
			ready = false;

			voxelControllerManager_.VoxelDestroyed -= HandleVoxelDestroyed;
			environmentOnline_.OnVoxelCreated -= HandleVoxelCreated;
			unityEvent_.Unsubscribe(UnityEventType.Update, UnityUpdate);

			InteractiveVoxelClicked = null;

			unityEvent_ = null;
			voxelAccess_ = null;
			raycastManager_ = null;
			voxelControllerManager_ = null;

			dynamicObstacles_.Clear();

		}


		public void SetInstrumentInteraction(GetToolDamage getDamage, CanBuildMethod canBuild) {
			getToolDamage_ = getDamage;
			instrumentCanBuild_ = canBuild;
		}

		public void ResetLockBuild() {
			lockBuild_ = false;
		}


		private void AddMessage(VoxelAccessViolationType type) {
			accessValidations_.Add(type);
			SingleHit();
		}

		public void AddDynamic(IDynamicObstacle player) {
			dynamicObstacles_.Add(player)
;		}

		public void RemoveDynamic(IDynamicObstacle player) {
			dynamicObstacles_.Remove(player);
		}



		/// <summary>
		/// Tries the main ray, then the low ray, then the back ray, keeping the first success.
		/// </summary>
		private void ProcessRaycastHit () {
			if (raycastManager_ == null) return;
			// getting current view looking data:
			rayHit = raycastManager_.VoxelRayCastWrap();

			indirectCast_ = false;

			if (!rayHit.success) {
				rayHit = raycastManager_.VoxelRayCastLowWrap();
				indirectCast_ = true;
			}

			if (!rayHit.success) {
				rayHit = raycastManager_.VoxelRayCastBackWrap();
				indirectCast_ = true;
			}


			if (rayHit.success) {
				current.Watch = true;
				current.Point = rayHit.Point;
				current.Value = rayHit.value;
				current.Rotation = rayHit.rotation;
				current.GlobalKey = rayHit.Full;
				current.Watch &= settings.GetData(rayHit.value, out current.Data);

			} else {
				// On a miss current.Data is left as it was, so the damage update below uses the
				// last seen voxel's data.
				current.Value = 0;
				current.Watch = false;
			}

			UpdateItemDamage(current.Data);
		}

		public void UpdateItemDamage() {
			UpdateItemDamage(current.Data);
		}

		public void UpdateItemDamage(VoxelData data) {
			if (getToolDamage_ == null) return;
			getToolDamage_(data, out currentDamage_, out currentDelay_, out projectile_);

			// Zero damage means this tool cannot dig this voxel; a non-zero delay is scaled, e.g.
			// 1.5 becomes 3.0 with the default multiplier.
			digAvailable_ = !(currentDamage_ == 0);
			currentDelay_ *= delayExtra_;
		}

		// Functional ===========
		private void UnityUpdate () {

			// The raycast runs even while disabled, so rayHit and current stay fresh for the
			// checks and handlers.
			ProcessRaycastHit();

			if (disabled) return;

			// Digging stops when the voxel leaves view or only an indirect ray sees it; a
			// still-held input restarts digging once a direct hit returns.
			if (Digging) {
				if (!current.Watch || indirectCast_)
					StopDigging();
			} else {
				if (tryDigging)
					StartDigging();
			}
		}

		/// <summary>
		/// Plays one swing via DigStarted; HandleHandHitHappend consumes the flag and raises
		/// DigEnded.
		/// </summary>
		private void SingleHit() {
			if (!canDig) return;

			singleHitAnimation = true;
			DigStarted.SafeInvoke();
		}

		// Digging implementation ==========
		private void StartDigging() {
			if (!canDig || indirectCast_) return;
			Digging = true;
			DigStarted.SafeInvoke();
		}

		public void StopDigging() {
			Digging = false;
			DigEnded.SafeInvoke();
		}

		// Arrow
		public void ProjectileHitHappened(GameObject obj, VoxelKey key) {
			if (hideNseekMode) return;

			Voxel v;
			if (!core.GetVoxel(key, out v)) return;
			if (v.Value == 0) return;

			VoxelData data;
			if (!settings.GetData(v.Value, out data)) return;

			if (CanDig (key, data)) {
				// animation
				UpdateItemDamage(data);

				// Passes true as the last argument, where hand hits pass false.
				voxelControllerManager_.HitVoxel(key, currentDamage_, currentDelay_, true);

				// hide projectile
				voxelControllerManager_.AttachForHide(key, obj);
			}

			HitHappened.SafeInvoke();
		}

		// Main Interaction
		public bool HandleHandHitHappend() {
			// if projectile no need to do dig from this mesure
			if (projectile_) return false;
 
			// general hit event for hand
			HitHappened.SafeInvoke();

			// hand animations start
			if (singleHitAnimation) {
				singleHitAnimation = false;
				DigEnded.SafeInvoke();
				return false;
			}

			// data digging
			if (!hideNseekMode && current.Watch && !indirectCast_ && digAvailable_ && CanDig()) {
				voxelControllerManager_.HitVoxel(current.GlobalKey, currentDamage_, currentDelay_, false);
				return true;
			}

			ShowCurrentMessage();
			return false;
		}

		// Optimized messaging
		private void ShowCurrentMessage() {
			if (currentMessageType_ != VoxelAccessViolationType.Undefined) {
				voxelAccess_.ReportInfo(currentMessageType_, true);
				currentMessageType_ = VoxelAccessViolationType.Undefined;
			}
		}


		/// <summary>
		/// Clears the voxel locally by setting value 0 and re-raises the event with the id SetVoxel
		/// returns and the original previous value.
		/// </summary>
		public void HandleVoxelDestroyed(VoxelEventArgs args) {
			int id = voxelActions.SetVoxel(args.GlobalKey, 0, 0, false, Vector3.zero, 0, true);

			VoxelEventArgs newArgs = new VoxelEventArgs(
				id,
				args.GlobalKey,
				0,
				args.PreviousValue,
				0,
				0
			);

			VoxelDestroyed.SafeInvoke(newArgs);
		}

		private void HandleVoxelCreated(RemoteMessageEventArgs args) {			
			lockBuild_ = false;
		}

		private void HandleVoxelDestroyed(RemoteMessageEventArgs args) {}

		/// <summary>
		/// Same clearing as HandleVoxelDestroyed, but the previous value comes from current.Value,
		/// which matches the key when it is the current ray hit.
		/// </summary>
		private void PopVoxel(VoxelKey globalKey) {
			int id = voxelActions.SetVoxel(globalKey, 0, 0, false, Vector3.zero, 0, true);

			VoxelEventArgs args = new VoxelEventArgs(
				id,
				globalKey,
				0, 
				current.Value,
				0,
				0
			);

			VoxelDestroyed.SafeInvoke(args);
		}

		/// <summary>
		/// Priority is interactive click, then build, then a single swing.
		/// </summary>
		internal void HandleClick (object sender, InputEventArgs args) {
			if (disabled) return;

			if (!TryClickInteract())
				if (!TryBuild())
					SingleHit();
		}

		internal void HandleRightClick (object sender, InputEventArgs args) {
			if (disabled) return;

			var rayHit = this.rayHit;
			// Right click removes voxels only in creative mode.
			if (voxelAccess_.creativeMode && rayHit.success) {
				PopVoxel(rayHit.Full);
			}
		}

		public bool ValidateHold (InputEventArgs args) {
			bool d = Vector2.Distance(args.holdStartPosition, args.pointerPosition) < digStartDistance_;
			d &= args.type == MobileInputType.Rotate;

			return false;
		}

		// New events
		internal void HandleHoldStart (object sender, InputEventArgs args) {
			if (disabled) return;

			// Outside mobile builds a hold always starts digging; on mobile it depends on
			// ValidateHold.
			if (!CompileConstants.MOBILE || ValidateHold(args)) {
				tryDigging = true;
				StartDigging();
			}
		}

		internal void HandleHoldEnd (object sender, InputEventArgs args) {
			// Even when disabled the flag is cleared and digging stopped, so disabling mid-hold
			// does not leave a dig running.
			if (disabled) {
				tryDigging = false;
				if (Digging) StopDigging();
				return;
			}

			if (tryDigging) {
				tryDigging = false;
				StopDigging();
			}
		}

		// Cant find in scene! work around
		public void ActionButtonHoldStarted() {
			if (disabled) return;
			tryDigging = true;
			StartDigging();
		}
		
		// Cant find in scene! work around
		public void ActionButtonHoldEnded() {
			if (disabled) return;
			tryDigging = false;
			StopDigging();
		}

		#region Checkers

		/// <summary>
		/// Reads rayHit directly rather than the current snapshot, so indirect hits count too.
		/// </summary>
		public bool CheckIfInteractive () {
			var rayHit = this.rayHit;
			VoxelData data;
			if (rayHit.success && settings.GetData(rayHit.value, out data)) {
				if (data.BuildingID != 0 &&
					data.Interactive) {

					return true;
				}
			}

			return false;
		}

		public bool CheckIfVoxel(out VoxelRaycastHit hit, out float distance) {
			hit = rayHit;
			// Distance falls back to 100 only when there is no raycast manager, in which case the
			// result is false.
			distance = 100.0f;
			if (raycastManager_ != null) {
				distance = raycastManager_.hitDistance;
				return hit.success && !indirectCast_;
			}
			return false;
		}
		#endregion

		#region Build / Interact
		/// <summary>
		/// Each non-local obstacle with a position blocks the cell it stands in and the cell
		/// directly above it.
		/// </summary>
		private bool CheckObstaclesCollision(VoxelKey globalKey) {
			for (int i = 0; i < dynamicObstacles_.Count; i++) {
				var player = dynamicObstacles_[i];
				if (player.IsMyPlayer) continue;
				if (player.HasPosition) {
					var key = new VoxelKey(player.Position);
					var key2 = key + VoxelKey.KeyPY;
					if ((globalKey.Equals(key)) ||
						(globalKey.Equals(key2)))
						return true;
				}
			}

			return false;
		}

		private bool TryClickInteract() {
			// Interactive clicks are consumed only when someone listens for them.
			if (InteractiveVoxelClicked != null) {
				if (current.Watch &&
					current.Data.BuildingID != 0 &&
					current.Data.Interactive) {

					InteractiveVoxelClicked(new InteractiveVoxelArgs(current.Data.BuildingID, current.GlobalKey));
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Places buildVoxelId at rayHit.Free and raises VoxelBuilt with the returned id and
		/// rotation; the build lock is set only when VoxelBuilt has subscribers.
		/// </summary>
		private bool TryBuild() {
			if (buildVoxelId != 0) {
				if (CanBuild()) {
					byte rotation;

					var id = SetVoxel(buildVoxelId, out rotation);
					
					VoxelEventArgs args = new VoxelEventArgs(
						id,
						rayHit.Free, 
						buildVoxelId,
						0,
						rotation,
						0
					);

					if (VoxelBuilt != null) {
						lockBuild_ = !levelMode;
						VoxelBuilt(args);
					}
				}
			}
			return false;
		}

		private int SetVoxel(ushort voxelId, out byte rotation) {
			// Rotation comes from the viewed voxel's data, the hit point and the hit side.
			rotation = VoxelMath.RotationLogic(current.Data, rayHit.Point, rayHit.side);
			return voxelActions.SetVoxel(rayHit.Free, voxelId, rotation, false, default(Vector3), 0, true);
		}

		/// <summary>
		/// Unlike SetVoxel, rotation here uses the model's own voxel data; the GetData result is
		/// not checked.
		/// </summary>
		public void GetBuildPosition (VoxelInstanceModel model) {
			VoxelData data;
			settings.GetData(model.voxelId, out data);
			model.rotation = VoxelMath.RotationLogic(data, rayHit.Point, rayHit.side);
			model.position = rayHit.Free.ToVector();
		}

		#endregion

		#region Tests

		private bool CanDig() {
			return CanDig(current.GlobalKey, current.Data);
		}

		private bool CanDig(VoxelKey globalKey, VoxelData data) {
			// Resets the stored message so only this check's outcome is shown later.
			currentMessageType_ = VoxelAccessViolationType.Undefined;

			if (!voxelAccess_.AllowDigHere(globalKey)) {
				// The dig-forbidden message is stored only when the island allows digging;
				// otherwise the dig fails silently.
				if (voxelAccess_.AllowDigThisIsland()) currentMessageType_ = VoxelAccessViolationType.DigForbidden;
				return false;
			}

			// Durability 0 marks a voxel that can never be dug.
			if (data.Durability == 0) {
				currentMessageType_ = VoxelAccessViolationType.BlockIndestructable;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Checks the obstacle-free target, the instrument delegate and the build lock in that
		/// order; region violations are reported immediately instead of being stored.
		/// </summary>
		private bool CanBuild() {
			ushort buildingId;
			currentMessageType_ = VoxelAccessViolationType.Undefined;

			if (CanSetVoxelHere() &&
				instrumentCanBuild_(out buildingId) &&
				!lockBuild_) {

				AccessViolations violation;
				if (!voxelAccess_.AllowBuildHere(this.rayHit.Free, out violation)) {
					if (violation == AccessViolations.ForbiddenRegion) {
						currentMessageType_ = VoxelAccessViolationType.BuildForbidden;
					}

					if (violation == AccessViolations.OutOfHeight) {
						currentMessageType_ = VoxelAccessViolationType.BuildForbiddenByHeight;
					}

					// A violation other than the two checked above is reported as Undefined.
					voxelAccess_.ReportInfo(currentMessageType_, true);

					currentMessageType_ = VoxelAccessViolationType.Undefined;
					return false;
				}

				return true;
			}
			return false;
		}

		/// <summary>
		/// Requires a ray hit and a free cell that no other player occupies.
		/// </summary>
		public bool CanSetVoxelHere() {
			return rayHit.success && !CheckObstaclesCollision(rayHit.Free);
		}
		#endregion
	}
}
