using System;
using System.Collections.Generic;
using CraftyVoxelEngine;
using EvriNex.Content;
using EvriNex.Infrastructure;
using EvriNex.Models;
using SolleTo.Infrastructure;
using UnityEngine;

namespace EvriNex.Player
{
    /// <summary>
    /// The local player's body in the world, moved by its player while its controls are on: the
    /// keys (W, A, S, D) or the finger on the joystick walk it at the content's speeds, a finger on
    /// the rest of the screen turns it and its eyes, Space (the jump button) jumps, gravity pulls it
    /// down to the voxel world's ground and blocks stop it; the camera is at its eyes. The model
    /// carries its position, which the match socket sends. A fall below the world ends the life;
    /// spawn resets put it back.
    /// </summary>
    public class MyPlayerInputController : IDisposable
    {
        private const float FallDepth = -50f;
        // Degrees the view turns for each pixel the finger moves (scaled by the sensitivity).
        private const float LookDegreesPerPixel = 0.25f;
        // Pixels of the finger from the joystick's centre for full speed.
        private const float JoystickRadius = 100f;
        private const float MaxPitch = 85f;

        public event Action Fallen;
        public event Action<GameObject, VoxelKey> ProjectileHitHappened;

        public MyPlayerStatsModel Model { get; private set; }
        public MyPlayerActionsHandler ActionsHandler { get; private set; }
        public GameObject GameObject { get; private set; }
        public Transform EyesTransform { get; private set; }

        public bool Started { get; private set; }
        public bool Enabled { get; set; }
        public bool AllowSafeFall { get; set; }
        public bool UiAdded { get; private set; }

        private readonly MyPlayerControllerSettings settings_ = new MyPlayerControllerSettings();
        private readonly HashSet<KeyCode> keys_ = new HashSet<KeyCode>();
        private PermanentUnityEvent unityEvent_;
        private InputManager inputManager_;
        private CameraManager cameraManager_;
        private VoxelEngine voxelEngine_;
        private Vector3 lastSpawnPosition_;
        private Vector3 lastSpawnRotation_;
        private float verticalSpeed_;
        private bool grounded_;
        private bool jump_;

        public MyPlayerInputController(MyPlayerStatsModel model)
        {
            Model = model;
            ActionsHandler = new MyPlayerActionsHandler(model);
        }

        /// <summary>
        /// Makes the player's object and eyes and starts following the input.
        /// </summary>
        public void Start()
        {
            if (Started)
                return;
            Started = true;
            GameObject = new GameObject("MyPlayer");
            UnityEngine.Object.DontDestroyOnLoad(GameObject);
            var eyes = new GameObject("Eyes");
            eyes.transform.SetParent(GameObject.transform, false);
            EyesTransform = eyes.transform;
            if (SingletonManager.TryGet(out unityEvent_))
                unityEvent_.Subscribe(UnityEventType.Update, UnityUpdate);
            Subscribe();
        }

        public void AddUi()
        {
            Start();
            UiAdded = true;
        }

        /// <summary>
        /// A new state has its own input manager, camera and world.
        /// </summary>
        public void Resubscribe()
        {
            if (Started)
                Subscribe();
            Start();
        }

        private void Subscribe()
        {
            if (inputManager_ != null)
            {
                inputManager_.ButtonPressed -= HandleButtonPressed;
                inputManager_.ButtonReleased -= HandleButtonReleased;
            }
            keys_.Clear();
            if (SingletonManager.TryGet(out inputManager_))
            {
                inputManager_.ButtonPressed += HandleButtonPressed;
                inputManager_.ButtonReleased += HandleButtonReleased;
            }
            SingletonManager.TryGet(out cameraManager_);

            PlayerSettingsEntries content = GameEngineContentMap.PlayerSettings ?? new PlayerSettingsEntries();
            settings_.airMoveRatio = content.inAirMoveRatio;
            settings_.eyesHeight = content.cameraHeight;
            settings_.gravity = content.fallSpeed;
            settings_.height = content.bodyHeight;
            settings_.jumpHeight = content.jumpHeight;
            settings_.maxFallSpeed = content.fallSpeedMax;
            settings_.moveSpeedForward = content.moveSpeedForward;
            settings_.moveSpeedBackward = content.moveSpeedBackward;
            settings_.moveSpeedAside = content.moveSpeedAside;
            settings_.radius = content.bodyRadius;
            settings_.respawnHeight = FallDepth;
            EyesTransform.localPosition = new Vector3(0f, settings_.eyesHeight, 0f);
        }

        private void HandleButtonPressed(object sender, InputEventArgs e)
        {
            keys_.Add(e.keyCode);
            if (e.keyCode == KeyCode.Space)
                jump_ = true;
        }

        private void HandleButtonReleased(object sender, InputEventArgs e)
        {
            keys_.Remove(e.keyCode);
        }

        /// <summary>
        /// Puts the player at a spawn point; a teleport keeps the last spawn point.
        /// </summary>
        public void ResetPosition(Vector3 position, Vector3 rotation, bool teleport)
        {
            Start();
            if (!teleport)
            {
                lastSpawnPosition_ = position;
                lastSpawnRotation_ = rotation;
            }
            verticalSpeed_ = 0f;
            GameObject.transform.position = position;
            GameObject.transform.eulerAngles = new Vector3(0f, rotation.y, 0f);
            EyesTransform.localEulerAngles = new Vector3(rotation.x, 0f, 0f);
            Model.SetPosition(position, rotation);
        }

        public void ResetToLastSpawn()
        {
            ResetPosition(lastSpawnPosition_, lastSpawnRotation_, false);
        }

        /// <summary>
        /// Moves the player; below the world it has fallen (unless a safe fall is allowed, which
        /// brings it back to its spawn).
        /// </summary>
        public void Move(Vector3 position, Vector3 rotation)
        {
            Start();
            GameObject.transform.position = position;
            Model.SetPosition(position, rotation);
            if (position.y >= settings_.respawnHeight || Model.IsDead)
                return;
            if (AllowSafeFall)
                ResetToLastSpawn();
            else if (Fallen != null)
                Fallen();
        }

        /// <summary>
        /// A frame of a player in control: look, walk, jump and fall, then the camera at the eyes.
        /// </summary>
        private void UnityUpdate()
        {
            if (!Enabled || !Model.EnableInput || Model.IsDead || inputManager_ == null)
            {
                jump_ = false;
                return;
            }
            SingletonManager.TryGet(out voxelEngine_);
            AutoAimController autoAim;
            if (SingletonManager.TryGet(out autoAim) && autoAim.player == null)
            {
                autoAim.player = GameObject.transform;
                autoAim.camera = EyesTransform;
            }

            Transform body = GameObject.transform;
            Vector3 rotation = new Vector3(Pitch(), body.eulerAngles.y, 0f);
            Look(ref rotation, autoAim);

            float dt = Time.deltaTime;
            Vector3 position = body.position;
            Vector3 next = Walk(position, rotation.y, dt);
            next.y = Fall(next, dt);
            if (next != Model.Position || rotation != Model.Rotation)
                Move(next, rotation);

            if (cameraManager_ != null && cameraManager_.PlayerCamera != null)
            {
                cameraManager_.Transform.position = EyesTransform.position;
                cameraManager_.Transform.rotation = EyesTransform.rotation;
            }
        }

        /// <summary>
        /// The finger turning the view: across turns the body, up and down tilts the eyes.
        /// </summary>
        private void Look(ref Vector3 rotation, AutoAimController autoAim)
        {
            MobileInput mobile = inputManager_.MobileInput;
            if (!mobile.HasRotate || mobile.RotateDelta == Vector2.zero)
                return;
            Vector2 delta = mobile.RotateDelta * LookDegreesPerPixel;
            rotation.y += delta.x;
            rotation.x = Mathf.Clamp(rotation.x - delta.y, -MaxPitch, MaxPitch);
            GameObject.transform.eulerAngles = new Vector3(0f, rotation.y, 0f);
            EyesTransform.localEulerAngles = new Vector3(rotation.x, 0f, 0f);
            if (autoAim != null)
                autoAim.CheckForDisableByLook(delta.magnitude);
        }

        private float Pitch()
        {
            float pitch = EyesTransform.localEulerAngles.x;
            return pitch > 180f ? pitch - 360f : pitch;
        }

        /// <summary>
        /// The step of the keys and the joystick, slower in the air; a block in the way stops it
        /// along that axis.
        /// </summary>
        private Vector3 Walk(Vector3 position, float yaw, float dt)
        {
            MobileInput mobile = inputManager_.MobileInput;
            Vector2 input = Vector2.zero;
            if (!mobile.lockMove)
            {
                input.y += (keys_.Contains(KeyCode.W) ? 1f : 0f) - (keys_.Contains(KeyCode.S) ? 1f : 0f);
                input.x += (keys_.Contains(KeyCode.D) ? 1f : 0f) - (keys_.Contains(KeyCode.A) ? 1f : 0f);
                var ngui = inputManager_ as InputManagerNGUI;
                if (ngui != null && ngui.MoveTouch != null)
                    input += (ngui.MoveTouch.position - (Vector2)mobile.moveShift) / JoystickRadius;
            }
            if (input.magnitude > 1f)
                input = input.normalized;
            float forward = input.y * (input.y >= 0f ? settings_.moveSpeedForward : settings_.moveSpeedBackward);
            float aside = input.x * settings_.moveSpeedAside;
            if (!grounded_)
            {
                forward *= settings_.airMoveRatio;
                aside *= settings_.airMoveRatio;
            }
            Quaternion facing = Quaternion.Euler(0f, yaw, 0f);
            Vector3 step = (facing * Vector3.forward * forward + facing * Vector3.right * aside) * dt;

            Vector3 next = position;
            next.x += step.x;
            if (Blocked(next))
                next.x = position.x;
            next.z += step.z;
            if (Blocked(next))
                next.z = position.z;
            return next;
        }

        /// <summary>
        /// The feet's height after a frame of gravity (and of a jump started on the ground): they
        /// stop on the top of a filled cell, the head under one.
        /// </summary>
        private float Fall(Vector3 position, float dt)
        {
            if (jump_ && grounded_)
                verticalSpeed_ = Mathf.Sqrt(2f * settings_.gravity * settings_.jumpHeight);
            jump_ = false;
            verticalSpeed_ = Mathf.Max(verticalSpeed_ - settings_.gravity * dt, -settings_.maxFallSpeed);
            float y = position.y + verticalSpeed_ * dt;
            grounded_ = false;
            if (verticalSpeed_ <= 0f && Solid(new Vector3(position.x, y, position.z)))
            {
                verticalSpeed_ = 0f;
                grounded_ = true;
                return Mathf.Floor(y) + 1f;
            }
            if (verticalSpeed_ > 0f && Solid(new Vector3(position.x, y + settings_.height, position.z)))
            {
                verticalSpeed_ = 0f;
                return position.y;
            }
            return y;
        }

        private bool Blocked(Vector3 feet)
        {
            float r = settings_.radius;
            for (float h = 0.1f; h < settings_.height; h += 0.8f)
            {
                if (Solid(feet + new Vector3(r, h, r)) || Solid(feet + new Vector3(-r, h, r))
                    || Solid(feet + new Vector3(r, h, -r)) || Solid(feet + new Vector3(-r, h, -r)))
                    return true;
            }
            return false;
        }

        private bool Solid(Vector3 point)
        {
            Voxel voxel;
            return voxelEngine_ != null && voxelEngine_.Manager != null
                && voxelEngine_.Manager.GetVoxel(new VoxelKey(point), out voxel) && voxel.Value != 0;
        }

        /// <summary>
        /// A projectile of the player's weapon ended its flight at a cell.
        /// </summary>
        internal void ReportProjectileHit(GameObject obj, VoxelKey key)
        {
            if (ProjectileHitHappened != null)
                ProjectileHitHappened(obj, key);
        }

        public void Dispose()
        {
            Fallen = null;
            ProjectileHitHappened = null;
            if (unityEvent_ != null)
                unityEvent_.Unsubscribe(UnityEventType.Update, UnityUpdate);
            if (inputManager_ != null)
            {
                inputManager_.ButtonPressed -= HandleButtonPressed;
                inputManager_.ButtonReleased -= HandleButtonReleased;
            }
            if (GameObject != null)
                UnityEngine.Object.Destroy(GameObject);
        }
    }
}
