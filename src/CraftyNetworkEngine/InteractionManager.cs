using SolleTo.Infrastructure;
using EvriNex;
using EvriNex.Gui;
using EvriNex.Player;
using CraftyVoxelEngine;
using UnityEngine;

namespace CraftyNetworkEngine
{
    /// <summary>
    /// Turns the V key or the HUD action button into either a voxel hold or an enemy attack state.
    /// A held action is restarted when the look target changes.
    /// </summary>
    public class InteractionManager : Singleton
    {
        protected InputObserver inputObserver_;

        private CombatInteraction combatInteraction_;

        private InputManager inputManager_;

        protected MyPlayerManager myPlayerManager_;

        private GameEngineHudBroadcaster hudBroadcaster_;

        private LookingAt currentLookingAt_;

        private bool hittingEnemy_;

        private bool hittingVoxel_;

        protected VoxelInteraction voxelInteraction_
        {
            get
            {
                return inputObserver_.VoxelInteraction;
            }
        }

        protected MyPlayerStatsModel myModel_
        {
            get
            {
                return myPlayerManager_.model;
            }
        }

        public override void Init()
        {
            SingletonManager.Get<CombatInteraction>(out combatInteraction_);
            SingletonManager.Get<InputObserver>(out inputObserver_);
            SingletonManager.Get<InputManager>(out inputManager_);
            SingletonManager.Get<MyPlayerManager>(out myPlayerManager_);
            SingletonManager.Get<GameEngineHudBroadcaster>(out hudBroadcaster_);
            inputObserver_.LookingAtInteractive += SetLookingAt;
            inputManager_.ButtonPressed += OnButtonPressed;
            inputManager_.ButtonReleased += OnButtonReleased;
        }

        /// <summary>
        /// HUD action buttons are attached only after logic loads, not in Init.
        /// </summary>
        public override void OnLogicLoaded()
        {
            hudBroadcaster_.OnActionButtonPressed += OnActionButtonPressed;
            hudBroadcaster_.OnActionButtonReleased += OnActionButtonReleased;
        }

        private void SetLookingAt(LookAtEventArgs args)
        {
            // True only when the look target actually changed.
            bool lookTargetChanged = !(currentLookingAt_ == args.LookingAt);
            currentLookingAt_ = args.LookingAt;
            // A held action is restarted so it re-picks voxel or enemy mode for the new target.
            // Nothing happens if no action is held.
            if (lookTargetChanged && (hittingVoxel_ || hittingEnemy_))
            {
                ResetActions();
            }
        }

        protected virtual void ResetActions()
        {
            ActionStop();
            ActionStart();
        }

        private void OnButtonPressed(object sender, InputEventArgs e)
        {
            if (e.keyCode == KeyCode.V)
            {
                ActionStart();
            }
        }

        private void OnButtonReleased(object sender, InputEventArgs e)
        {
            if (e.keyCode == KeyCode.V)
            {
                ActionStop();
            }
        }

        private void OnActionButtonPressed(BoolEventArguments obj)
        {
            ActionStart();
        }

        private void OnActionButtonReleased(BoolEventArguments obj)
        {
            ActionStop();
        }

        /// <summary>
        /// Voxel mode applies only when looking at a voxel with a non-ranged weapon. Every other
        /// case is enemy mode. uiAction is 2 for voxel, 1 for enemy and 0 when stopped.
        /// </summary>
        protected virtual void ActionStart()
        {
            if (currentLookingAt_ == LookingAt.Voxel && !combatInteraction_.IsRangedWeapon)
            {
                hittingVoxel_ = true;
                voxelInteraction_.ActionButtonHoldStarted();
                myPlayerManager_.model.uiAction = 2;
            }
            else
            {
                hittingEnemy_ = true;
                myPlayerManager_.model.uiAction = 1;
            }
        }

        /// <summary>
        /// The voxel hold is ended only if one was started, so it can be called repeatedly.
        /// </summary>
        protected void ActionStop()
        {
            myPlayerManager_.model.uiAction = 0;
            if (hittingEnemy_)
            {
                hittingEnemy_ = false;
            }
            if (hittingVoxel_)
            {
                voxelInteraction_.ActionButtonHoldEnded();
                hittingVoxel_ = false;
            }
        }

        public override void Dispose()
        {
            inputObserver_.LookingAtInteractive -= SetLookingAt;
            inputManager_.ButtonPressed -= OnButtonPressed;
            inputManager_.ButtonReleased -= OnButtonReleased;
            hudBroadcaster_.OnActionButtonPressed -= OnActionButtonPressed;
            hudBroadcaster_.OnActionButtonReleased -= OnActionButtonReleased;
        }
    }
}
