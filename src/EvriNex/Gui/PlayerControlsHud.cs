/*
 * Builds the player's on-screen controls: an action button with a cooldown overlay, a jump button
 * and a move joystick. It wires them to the HUD broadcaster: action-button presses and resets go
 * out, and cooldown and slot events come back in to drive the overlay and icon. One paused,
 * reusable tween sequence fills the cooldown sprite, then fades it, repeating the fill while the
 * button stays pressed.
 */
using UnityEngine;

using DG.Tweening;

using SolleTo.Infrastructure;

namespace EvriNex.Gui {
    public struct LookAtEventArgs {
        public LookingAt LookingAt;
        public Models.PlayerStatsModel LookingAtPlayerModel;
        public float LookAtDistance;

        /// <summary>
        /// Distance defaults to zero when the caller has none to give.
        /// </summary>
        public LookAtEventArgs(LookingAt lookingAt, Models.PlayerStatsModel model) {
            LookingAt = lookingAt;
            LookingAtPlayerModel = model;
            LookAtDistance = 0;
        }

        public LookAtEventArgs(LookingAt lookingAt, Models.PlayerStatsModel model, float distance) {
            LookingAt = lookingAt;
            LookingAtPlayerModel = model;
            LookAtDistance = distance;
        }
    }

    public class PlayerControlsHud : HeadUpDisplay, IPlayerControlsHud {
        #region Parts
        ActionButtonHierarchy actionButton_;
        ActionButtonsManager actionButtonsManager_;

        Sequence cooldownSequence_;

        ActionButtonHierarchy jumpButton_;

        Game.Gui.ProjectJoystickController moveJoystickController_;
        #endregion

        /// <summary>
        /// True between a press and a reset of the action button; at the cooldown midpoint it
        /// decides whether the fill repeats.
        /// </summary>
        bool pressed_;

        string _actionButtonIconName = "hud_icon_shoot";

        GameEngineHudBroadcaster hudBroadcaster_;

        /// <summary>
        /// Create HUD instance and objects.
        /// </summary>
        public PlayerControlsHud() {
            //Create general action buttun
            actionButtonsManager_ = new ActionButtonsManager();
            moveJoystickController_ = new Game.Gui.ProjectJoystickController();
            actionButton_ = prefabsManager.InstantiateNGUIIn<ActionButtonHierarchy>("UIActionButton", nguiManager.UiRoot.Ability1Container.gameObject);
            actionButtonsManager_.AddButton(actionButton_, HandleActionButtonClick);
            // A reset of the button counts as a release, so the held flag and the broadcaster
            // notification end together.
            actionButton_.button.onReset += delegate () { ReportActionButtonReleased(true); };
            actionButton_.cooldownSprite.fillAmount = 0;

            jumpButton_ = prefabsManager.InstantiateNGUIIn<ActionButtonHierarchy>("UIJumpButton", nguiManager.UiRoot.JumpButtonContainer.gameObject);
            // The jump button and joystick share one state key and the action button uses another,
            // so the switcher can show them separately.
            hudStateSwitcher.Register(1L, new Behaviour[] { jumpButton_ });
            hudStateSwitcher.Register(1L, new GameObject[] { moveJoystickController_.gameObject });
            hudStateSwitcher.Register(4L, new Behaviour[] { actionButton_ });

            // Jump clicks go through the buttons manager only in mobile builds.
            if (CompileConstants.MOBILE) {
                actionButtonsManager_.AddButton(jumpButton_, HandleJumpButtonCilck);
            }

            // Paused at once and kept alive by SetAutoKill(false), so PlayCooldown can restart it
            // any number of times.
            cooldownSequence_ = DOTween.Sequence();
            cooldownSequence_.Pause();
            cooldownSequence_.InsertCallback(0, ResetTimeAlpha);
            // Phase one, sequence time 0 to 1: the fill grows linearly from 0 to 1.
            cooldownSequence_.Insert(0, DOTween.To(() => actionButton_.cooldownSprite.fillAmount, x => actionButton_.cooldownSprite.fillAmount = x, 1, 1).SetEase(Ease.Linear));
            cooldownSequence_.InsertCallback(1, ResetTimeScale);
            // Phase two, time 1 to 2: the overlay fades out; ResetTimeAlpha at time 0 restores
            // full alpha on each restart.
            cooldownSequence_.Insert(1, DOTween.To(() => actionButton_.cooldownSprite.alpha, x => actionButton_.cooldownSprite.alpha = x, 0, 1).SetEase(Ease.Linear));
            cooldownSequence_.SetAutoKill(false);
        }

        /// <summary>
        /// Destroy HUD.
        /// </summary>
        public override void Dispose() {
            moveJoystickController_.Clear();
            cooldownSequence_.Kill(false);
            cooldownSequence_ = null;
            HudBroadcasterUnsubscribe();
        }

        public override void Resubscribe() {
            moveJoystickController_.Clear();
            moveJoystickController_.Subscribe();
            // Unsubscribing first keeps repeated calls from adding the handlers twice.
            HudBroadcasterUnsubscribe();
            HudBroadcasterSubscribe();
        }

        void HudBroadcasterSubscribe() {
            SingletonManager.Get<GameEngineHudBroadcaster>(out hudBroadcaster_);
            hudBroadcaster_.OnActiveSlotChanged += HandlerActiveSlotChanged;
            hudBroadcaster_.OnPlayCooldown += HandlerOnPlayCooldown;
        }

        void HudBroadcasterUnsubscribe() {
            // Null until the first Resubscribe, since only HudBroadcasterSubscribe assigns it; the
            // report methods need it set.
            if (hudBroadcaster_ != null) {
                hudBroadcaster_.OnActiveSlotChanged -= HandlerActiveSlotChanged;
                hudBroadcaster_.OnPlayCooldown -= HandlerOnPlayCooldown;
            }
        }

        void HandlerActiveSlotChanged(int artikulSlotType, Content.ArtikulsEntries artikul) {
            SetActionButton(artikulSlotType);
        }

        void HandlerOnPlayCooldown(float time) {
            PlayCooldown(time);
        }

        void SetActionButton(int artikulSlotType) {
            actionButton_.icon.spriteName = _actionButtonIconName;
        }
        #region Actions

        void HandleActionButtonClick() {
            ReportActionButtonPressed(true);
        }

        void HandleJumpButtonCilck() {
            SingletonManager.Get<SolleTo.Infrastructure.InputManager>(out var inputManager);
            inputManager.DoMobileJump();
        }

        void ReportActionButtonPressed(bool first) {
            pressed_ = true;
            hudBroadcaster_.SendActionButtonPressed(new SolleTo.Infrastructure.BoolEventArguments(first));
        }
        #endregion

        #region Cooldown

        void PlayCooldown(float cooldownDuration) {
            // Scales the one-second fill phase to the requested duration: 0.5 gives time scale 2,
            // so the fill ends in half a second.
            cooldownSequence_.timeScale = 1 / cooldownDuration;
            cooldownSequence_.Restart(true);
        }

        void ReportActionButtonReleased(bool first) {
            pressed_ = false;
            hudBroadcaster_.SendActionButtonReleased(new SolleTo.Infrastructure.BoolEventArguments(first));
        }

        void ResetTimeAlpha() {
            actionButton_.cooldownSprite.alpha = 1;
        }

        void ResetTimeScale() {
            // While still pressed, the sequence restarts at the same scale instead of fading; once
            // released, scale 1 makes the fade last one second.
            if (pressed_) {
                cooldownSequence_.Restart(true);
            } else {
                cooldownSequence_.timeScale = 1;
            }
        }
        #endregion
    }
}
