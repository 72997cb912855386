/*
 * Routes pointer, key and per-frame input to shape and voxel interaction handlers, and reports
 * what the screen center is looking at. Init fetches the shared singletons. OnDataLoaded must run
 * after it: it subscribes to the input events and the update loop and creates the two interaction
 * objects, which stay null until then. Clicks and the per-frame look check both test for a shape
 * hit and a voxel hit and keep the nearer one. Pointer holds go straight to the voxel interaction,
 * which is also told to end any hold on a key release or when the application loses focus.
 */
using System;
using EvriNex.Gui;
using EvriNex.Managers;
using EvriNex.ShapeEngine;
using CraftyVoxelEngine;
using CraftyVoxelEngine.FX;
using Extensions;
using SolleTo.Infrastructure;
using DG.Tweening;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine;
using EvriNex.Models;

namespace EvriNex
{
    public class InputObserver : Singleton
    {
        public delegate void HandledEvent(object sender, InputEventArgs args);

        /// <summary>
        /// Returns true when a player is targeted, giving that player's stats and distance;
        /// OnUpdate then classes the player as ally or enemy by team.
        /// </summary>
        public delegate bool CheckIfEnemy(out PlayerStatsModel data, out float distance);

        public enum ClickResultType
        {
            None,
            Shape,
            Voxel
        }

        /// <summary>
        /// OnUpdate computes the look target only while this event has subscribers, and raises it
        /// once per frame.
        /// </summary>
        public event Action<LookAtEventArgs> LookingAtInteractive;

        public VoxelInteraction VoxelInteraction;

        public ShapeInteraction ShapeInteraction;
        /// <summary>
        /// Init sets this to null, so ally and enemy detection happens only after code outside this
        /// class assigns a check.
        /// </summary>
        public CheckIfEnemy EnemyCheck;

        #region Private Fields

        private UnityEvent unityEvent_;
        private VoxelInteractionEffects voxelInteractionEffects_;
        private VoxelEngine voxelEngine_;
        private InputManager inputManager_;
        private PlayerModelsHolder playersHolder_;
        private CameraManager cameraManager_;

        #endregion Private Fields

        #region Public Methods

        public override void Init()
        {
            SingletonManager.Get(out inputManager_);
            SingletonManager.Get(out unityEvent_);
            SingletonManager.Get(out voxelInteractionEffects_);
            SingletonManager.Get(out voxelEngine_);
            SingletonManager.TryGet(out playersHolder_);
            SingletonManager.Get(out cameraManager_);

            EnemyCheck = null;
        }

        public override void OnDataLoaded()
        {
            inputManager_.PointerHoldStart += HandlePointerHoldStart;
            inputManager_.PointerHoldEnd += HandlePointerHoldEnd;
            inputManager_.PointerClicked += HandleLeftClick;

            inputManager_.ButtonReleased += HandleButtonPressed;

            // In the editor with the mobile constant set, a right click is handled as a tap, so
            // mobile tap handling can be tried with a mouse.
            if (CompileConstants.EDITOR && CompileConstants.MOBILE)
            {
                inputManager_.MouseRightClick += HandleLeftClick;
            }
            else
            {
                inputManager_.MouseRightClick += HandleRightClick;
            }

            unityEvent_.Subscribe(UnityEventType.Update, OnUpdate);

            // VoxelInteraction is taken from the voxel engine here, and every handler subscribed
            // above dereferences it.
            VoxelInteraction = voxelEngine_.interaction;
            ShapeInteraction = new ShapeInteraction();

            voxelInteractionEffects_.SetVoxelInteraction(VoxelInteraction);
        }

        private void HandleButtonPressed(object sender, InputEventArgs e)
        {
            // Every key release ends any voxel hold first, whichever key it was.
            VoxelInteraction.HandleHoldEnd(null, null);

            if (e.keyCode == KeyCode.F5)
            {
                // F5 starts an endless linear tween that scrolls the solid material's texture
                // offset toward (10, 0.1) over 100 seconds, with Repeat wrap so the texture tiles;
                // any exception is swallowed.
                try
                {
                    var voxelEngine = SingletonManager.Get<VoxelEngine>();

                    voxelEngine.ViewManager.solidMaterial.DOOffset(new Vector2(10.0f, 0.1f), 100).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);
                    voxelEngine.ViewManager.solidMaterial.mainTexture.wrapMode = TextureWrapMode.Repeat;
                }
                catch
                {
                    // ignored
                }
            }
        }

        private void OnUpdate()
        {
            // Ending the hold on focus loss stops a hold from staying active while the release
            // goes to another window.
            if (!unityEvent_.HasFocus)
            {
                VoxelInteraction.HandleHoldEnd(null, null);
            }

            if (LookingAtInteractive != null)
            {
                // Checks in priority order: a nearer shape hit, then an interactive voxel object
                // (also reported as Shape), then the enemy check, then a plain voxel hit.
                ClickResultType result = GetClickResultType(inputManager_.Center, out float distance);

                PlayerStatsModel playerStatsModel = null;

                LookingAt newLookingAt = LookingAt.Nothing;

                if (result == ClickResultType.Shape)
                {
                    newLookingAt = LookingAt.Shape;
                }
                else if(VoxelInteraction.CheckIfInteractive()) {
                    newLookingAt = LookingAt.Shape;
                }
                else if (EnemyCheck != null && EnemyCheck(out playerStatsModel, out distance))
                {
                    newLookingAt = playerStatsModel.InMyPlayerTeam ? LookingAt.Ally : LookingAt.Enemy;
                }
                else if (result == ClickResultType.Voxel)
                {
                    newLookingAt = LookingAt.Voxel;
                }
                
                LookingAtInteractive.SafeInvoke(new LookAtEventArgs(newLookingAt, playerStatsModel, distance));
            }
        }

        /// <summary>
        /// Tests the shape at the pointer and the voxel under it; when both hit, the strictly
        /// nearer wins and ties go to the voxel. Example: shape 3 and voxel 5 give Shape with
        /// distance 3, while shape 5 and voxel 5 give Voxel.
        /// </summary>
        private ClickResultType GetClickResultType(Vector2 pointerPosition, out float distance)
        {
            var result = ClickResultType.None;
            if (ShapeInteraction.CheckIfShape(pointerPosition, out ShapeInstance shape, out var shapeDistance))
            {
                result = ClickResultType.Shape;
            }

            if (VoxelInteraction.CheckIfVoxel(out VoxelRaycastHit voxel, out var voxelDistance))
            {
                if (result == ClickResultType.Shape)
                {
                    result = shapeDistance < voxelDistance ? ClickResultType.Shape : ClickResultType.Voxel;
                }
                else
                {
                    result = ClickResultType.Voxel;
                }
            }

            // When neither hit, distance is whatever CheckIfShape wrote.
            distance = result == ClickResultType.Voxel ? voxelDistance : shapeDistance;
            return result;
        }

        private ClickResultType GetClickResultType(InputEventArgs args)
        {
            ClickResultType result = GetClickResultType(args.pointerPosition, out var distance);

            // On mobile, a voxel hit whose touch lies in the move zone is dropped and the args are
            // marked used, so that touch drives movement instead of a voxel click.
            if (CompileConstants.MOBILE && result == ClickResultType.Voxel && inputManager_ != null)
            {
                if (inputManager_.MobileInput.IsInInputZone(args.currentPosition, MobileInputType.Move))
                {
                    result = ClickResultType.None;
                    args.used = true;
                }
            }

            return result;
        }

        private void HandleLeftClick(object sender, InputEventArgs args)
        {
            // The pointer position is replaced with inputManager_.Target before anything else, so
            // every later check uses that target.
            args.pointerPosition = inputManager_.Target;

            if (args.used)
            {
                return;
            }

            var result = GetClickResultType(args);
            switch (result)
            {
                case ClickResultType.Shape:
                    ShapeInteraction.HandleClick(sender, args);
                    break;
                case ClickResultType.Voxel:
                    VoxelInteraction.HandleClick(sender, args);
                    break;
                // A miss still reaches the voxel interaction unless the mobile move-zone check
                // marked the args used.
                case ClickResultType.None when !args.used:
                    VoxelInteraction.HandleClick(sender, args);
                    break;
            }
        }

        private void HandleRightClick(object sender, InputEventArgs args)
        {
            VoxelInteraction.HandleRightClick(sender, args);
        }

        private void HandlePointerHoldStart(object sender, InputEventArgs args)
        {
            VoxelInteraction.HandleHoldStart(sender, args);
        }

        private void HandlePointerHoldEnd(object sender, InputEventArgs args)
        {
            VoxelInteraction.HandleHoldEnd(sender, args);
        }

        public override void Dispose()
        {
            // Disposes the voxel interaction taken from the engine in OnDataLoaded.
            VoxelInteraction.Dispose();
        }

        #endregion Public Methods
    }
}
