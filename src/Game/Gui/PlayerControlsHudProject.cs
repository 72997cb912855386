/*
 * Builds the on-screen combat controls (fire, alternate fire, reload, jump and zoom buttons plus a
 * move joystick) and connects them to a broadcaster in both directions: presses go out to game
 * logic, and slot, cooldown and zoom-scope changes come back. The constructor creates the widgets,
 * registers them with the HUD state switcher and prepares three paused, reusable cooldown
 * animations. Resubscribe must run before any handler fires, because it fetches the input manager,
 * broadcaster and slot manager singletons and attaches to them. Slot and HUD state changes decide
 * which buttons are visible, and Dispose kills the animations and detaches the handlers.
 */
namespace Game.Gui
{
    using System;
    using SolleTo.Infrastructure;
    using SolleTo.Utils;
    using EvriNex.Content;
    using EvriNex.Gui;
    using EvriNex.Managers;
    using DG.Tweening;
    using UnityEngine;

    public class PlayerControlsHudProject : HeadUpDisplay, IPlayerControlsHud
    {
        private ActionButtonHierarchyProject actionButton_;

        private ActionButtonHierarchyProject actionAltButton_;

        private ActionButtonHierarchyProject actionReloadButton_;

        private ActionButtonsManagerProject actionButtonsManager_;

        /// <summary>
        /// There is one paused, non-auto-killed sequence per cooldown overlay, and every method
        /// here handles all three together, so they share one time scale and one position.
        /// </summary>
        private Sequence cooldownSequence_;

        private Sequence cooldownAltSequence_;

        private Sequence cooldownReloadSequence_;

        private ActionButtonHierarchyProject jumpButton_;

        private ActionButtonHierarchyProject zoomButton_;

        private ProjectJoystickController moveJoystickController_;

        private SlotManager slotManager_;

        private InputManager _inputManager;

        /// <summary>
        /// This icon is applied to both fire buttons on every slot change, whatever the slot type
        /// is.
        /// </summary>
        private string _actionButtonIconName = "hud_icon_shoot";

        /// <summary>
        /// True from a fire press until its release; ResetTimeScale reads it at the end of each
        /// cooldown fill to decide whether the cooldown loops or fades out.
        /// </summary>
        private bool pressed_;

        /// <summary>
        /// Stays null until the first HudBroadcasterSubscribe, so HudBroadcasterUnsubscribe uses it
        /// to tell whether handlers were ever attached.
        /// </summary>
        private GameEngineHudBroadcaster hudBroadcaster_;

        public PlayerControlsHudProject()
        {
            this.actionButtonsManager_ = new ActionButtonsManagerProject();
            this.moveJoystickController_ = new ProjectJoystickController();
            this.actionButton_ = this.prefabsManager.InstantiateNGUIIn<ActionButtonHierarchyProject>("UIActionButtonProject", this.nguiManager.UiRoot.Ability1Container.gameObject);
            this.actionButtonsManager_.AddButton(this.actionButton_, this.HandleActionButtonClick);
            // When a fire button raises onReset, a release is reported, which clears pressed_ and
            // sends a release event to the broadcaster.
            this.actionButton_.button.onReset += delegate { this.ReportActionButtonReleased(true); };
            // Overlays start empty, so no cooldown is visible before the first PlayCooldown.
            this.actionButton_.cooldownSprite.fillAmount = 0f;
            this.actionAltButton_ = this.prefabsManager.InstantiateNGUIIn<ActionButtonHierarchyProject>("UIActionButtonProject", this.nguiManager.UiRoot.Ability3Container.gameObject);
            this.actionButtonsManager_.AddButton(this.actionAltButton_, this.HandleActionButtonClick);
            this.actionAltButton_.button.onReset += delegate { this.ReportActionButtonReleased(true); };
            this.actionAltButton_.cooldownSprite.fillAmount = 0f;
            this.actionReloadButton_ = this.prefabsManager.InstantiateNGUIIn<ActionButtonHierarchyProject>("UIReloadButtonProject", this.nguiManager.UiRoot.Ability2Container.gameObject);
            this.actionButtonsManager_.AddButton(this.actionReloadButton_, this.HandleReloadButtonClick);
            // The reload button has no onReset handler because its click only sends a reload
            // request and keeps no pressed state.
            this.actionReloadButton_.cooldownSprite.fillAmount = 0f;
            this.jumpButton_ = this.prefabsManager.InstantiateNGUIIn<ActionButtonHierarchyProject>("UIJumpButtonProject", this.nguiManager.UiRoot.JumpButtonContainer.gameObject);
            this.zoomButton_ = this.prefabsManager.InstantiateNGUIIn<ActionButtonHierarchyProject>("UIZoomButtonProject", this.nguiManager.UiRoot.ZoomButtonContainer.gameObject);
            // Jump, zoom and the joystick are tied to the Battle state and the three action
            // buttons to NoAmmo; UpdateZoomButton and UpdateReloadButton also check the selected
            // state themselves.
            this.hudStateSwitcher.Register(GameHudState.Battle, new Behaviour[] { this.jumpButton_ });
            this.hudStateSwitcher.Register(GameHudState.Battle, new Behaviour[] { this.zoomButton_ });
            this.hudStateSwitcher.Register(GameHudState.Battle, new[] { this.moveJoystickController_.gameObject });
            this.hudStateSwitcher.Register(GameHudState.NoAmmo, new Behaviour[] { this.actionButton_ });
            this.hudStateSwitcher.Register(GameHudState.NoAmmo, new Behaviour[] { this.actionAltButton_ });
            this.hudStateSwitcher.Register(GameHudState.NoAmmo, new Behaviour[] { this.actionReloadButton_ });
            // The jump button gets a click handler only on mobile builds; on other builds it is
            // still created and registered, but this class does not route its clicks.
            if (CompileConstants.MOBILE)
            {
                this.actionButtonsManager_.AddButton(this.jumpButton_, this.HandleJumpButtonCilck);
            }
            // Zoom clicks are routed on every build, and the Z key reaches the same handler
            // through OnButtonPressed.
            this.actionButtonsManager_.AddButton(this.zoomButton_, this.HandleZoomButtonCilck);
            // The timeline is measured in sequence seconds: at 0 the overlays become opaque and
            // the fill runs from 0 to 1 for one second; at 1 ResetTimeScale chooses between
            // looping and fading, and alpha runs to 0 for one more second.
            this.cooldownSequence_ = DOTween.Sequence().Pause();
            this.cooldownSequence_.InsertCallback(0f, this.ResetTimeAlpha);
            this.cooldownSequence_.Insert(0f, DOTween.To(() => this.actionButton_.cooldownSprite.fillAmount, a => this.actionButton_.cooldownSprite.fillAmount = a, 1f, 1f)
                                                     .SetEase(Ease.Linear));
            this.cooldownSequence_.InsertCallback(1f, this.ResetTimeScale);
            this.cooldownSequence_.Insert(1f, DOTween.To(() => this.actionButton_.cooldownSprite.alpha, a => this.actionButton_.cooldownSprite.alpha = a, 0f, 1f)
                                                 .SetEase(Ease.Linear));
            // With auto-kill off, the sequence survives after it finishes, so Restart and Complete
            // can reuse it; otherwise DOTween would destroy it on completion.
            this.cooldownSequence_.SetAutoKill(false);
            // The alternate and reload overlays use the same two-second timeline, each driving its
            // own button's cooldown sprite.
            this.cooldownAltSequence_ = DOTween.Sequence().Pause();
            this.cooldownAltSequence_.InsertCallback(0f, this.ResetTimeAlpha);
            this.cooldownAltSequence_.Insert(0f, DOTween.To(() => this.actionAltButton_.cooldownSprite.fillAmount, a => this.actionAltButton_.cooldownSprite.fillAmount = a, 1f, 1f)
                                                        .SetEase(Ease.Linear));
            this.cooldownAltSequence_.InsertCallback(1f, this.ResetTimeScale);
            this.cooldownAltSequence_.Insert(1f, DOTween.To(() => this.actionAltButton_.cooldownSprite.alpha, a => this.actionAltButton_.cooldownSprite.alpha = a, 0f, 1f)
                                                    .SetEase(Ease.Linear));
            this.cooldownAltSequence_.SetAutoKill(false);
            this.cooldownReloadSequence_ = DOTween.Sequence().Pause();
            this.cooldownReloadSequence_.InsertCallback(0f, this.ResetTimeAlpha);
            this.cooldownReloadSequence_.Insert(0f, DOTween.To(() => this.actionReloadButton_.cooldownSprite.fillAmount, a => this.actionReloadButton_.cooldownSprite.fillAmount = a, 1f, 1f)
                                                           .SetEase(Ease.Linear));
            this.cooldownReloadSequence_.InsertCallback(1f, this.ResetTimeScale);
            this.cooldownReloadSequence_.Insert(1f, DOTween.To(() => this.actionReloadButton_.cooldownSprite.alpha, a => this.actionReloadButton_.cooldownSprite.alpha = a, 0f, 1f)
                                                       .SetEase(Ease.Linear));
            this.cooldownReloadSequence_.SetAutoKill(false);
        }

        /// <summary>
        /// Clears all HUD object instances
        /// </summary>
        public override void Dispose()
        {
            // The sequences are killed and set to null, so the cooldown methods must not run after
            // this; the broadcaster handlers that call them are detached at the end of this
            // method.
            this.moveJoystickController_.Clear();
            this.cooldownSequence_.Kill();
            this.cooldownSequence_ = null;
            this.cooldownAltSequence_.Kill();
            this.cooldownAltSequence_ = null;
            this.cooldownReloadSequence_.Kill();
            this.cooldownReloadSequence_ = null;
            this.HudBroadcasterUnsubscribe();
        }

        /// <summary>
        /// Pre-Resubscribes current hud object instances.
        /// </summary>
        public override void Resubscribe()
        {
            // Detaching before attaching keeps a repeated Resubscribe from leaving the
            // broadcaster, switcher and input handlers attached twice.
            this.moveJoystickController_.Clear();
            this.moveJoystickController_.Subscribe();
            this.HudBroadcasterUnsubscribe();
            this.HudBroadcasterSubscribe();
        }

        /// <summary>
        /// Register for broadcaster to communicate with logic from hud.
        /// </summary>
        private void HudBroadcasterSubscribe()
        {
            // The singletons are fetched here rather than in the constructor, so each Resubscribe
            // picks up the current instances.
            SingletonManager.Get(out _inputManager);
            SingletonManager.Get(out hudBroadcaster_);
            SingletonManager.Get(out slotManager_);
            this.hudBroadcaster_.OnActiveSlotChanged += this.HandlerActiveSlotChanged;
            this.hudBroadcaster_.OnPlayCooldown += this.HandlerOnPlayCooldown;
            this.hudBroadcaster_.OnZoomScopeChanged += this.HandlerZoomScopeChanged;
            this.hudStateSwitcher.Changed += this.HandlerHudStateSwitcherChanged;
            this._inputManager.ButtonPressed += this.OnButtonPressed;
        }

        private void HudBroadcasterUnsubscribe()
        {
            // The input manager is fetched in the same call as the broadcaster, so this null check
            // also shows whether the input handler and switcher handler were attached.
            if (this.hudBroadcaster_ != null)
            {
                this.hudBroadcaster_.OnActiveSlotChanged -= this.HandlerActiveSlotChanged;
                this.hudBroadcaster_.OnPlayCooldown -= this.HandlerOnPlayCooldown;
                this.hudBroadcaster_.OnZoomScopeChanged -= this.HandlerZoomScopeChanged;
                this.hudStateSwitcher.Changed -= this.HandlerHudStateSwitcherChanged;
                this._inputManager.ButtonPressed -= this.OnButtonPressed;
            }
        }

        private void OnButtonPressed(object sender, InputEventArgs e)
        {
            // The Z key mirrors the zoom button only while that button is visible, so it cannot
            // zoom when the weapon has no scope or the HUD is outside Battle.
            if (this.zoomButton_.gameObject.activeSelf && e.keyCode == KeyCode.Z)
            {
                this.HandleZoomButtonCilck();
            }
        }

        /// <summary>
        /// Handler which activates when activeSlot has been changed.
        /// </summary>
        private void HandlerActiveSlotChanged(int artikulSlotType, ArtikulsEntries artikul)
        {
            // Complete jumps each cooldown to its end, so the new slot does not show the previous
            // weapon's cooldown halfway through.
            this.cooldownSequence_.Complete();
            this.cooldownAltSequence_.Complete();
            this.cooldownReloadSequence_.Complete();
            this.SetActionButton(artikulSlotType);
            this.UpdateZoomButton();
            this.UpdateReloadButton();
        }

        /// <summary>
        /// Handler called when cooldown for firing time has been calculated
        /// </summary>
        /// <param name="time">cooldown time to play</param>
        private void HandlerOnPlayCooldown(float time)
        {
            this.PlayCooldown(time);
        }

        private void HandlerZoomScopeChanged(BoolEventArguments obj)
        {
            // The alternate fire button is visible only while the scope reports true.
            this.actionAltButton_.gameObject.SetActive(obj.Value);
        }

        private void HandlerHudStateSwitcherChanged()
        {
            this.UpdateZoomButton();
            this.UpdateReloadButton();
        }

        private void UpdateZoomButton()
        {
            // The zoom button shows only when a slot is selected, Battle is among the selected
            // states, and the slot's artikul is in the content map with weapon_fov above 0 or a
            // nonzero is_weapon_aiming. For example, fov 0 with aiming 1 shows it, while a failed
            // lookup leaves artikul null and hides it.
            if (this.slotManager_.SelectedSlot != null && this.hudStateSwitcher.SelectedType.Contains(GameHudState.Battle))
            {
                ArtikulsEntries artikul = null;
                GameEngineContentMap.Artikuls.TryGetValue((int)this.slotManager_.SelectedSlot.artikul, out artikul);
                bool showZoomButton = artikul != null && (artikul.weapon_fov > 0f || artikul.is_weapon_aiming != 0);
                this.zoomButton_.gameObject.SetActive(showZoomButton);
            }
            else
            {
                this.zoomButton_.gameObject.SetActive(false);
            }
        }

        private void SetActionButton(int artikulSlotType)
        {
            this.actionButton_.icon.spriteName = _actionButtonIconName;
            this.actionAltButton_.icon.spriteName = _actionButtonIconName;
        }
        
        private void HandleActionButtonClick()
        {
            // pressed_ is set before broadcasting and stays true until a reset reports the
            // release.
            this.ReportActionButtonPressed(true);
        }

        private void HandleReloadButtonClick()
        {
            this.hudBroadcaster_.SendReloadButtonPressed();
        }

        private void UpdateReloadButton()
        {
            bool showReloadButton = false;
            // The reload button shows only in the NoAmmo state, and only when the selected slot
            // reports that reload ammo is available; in every other case it is hidden.
            if (this.slotManager_.SelectedSlot != null && this.hudStateSwitcher.SelectedType.Contains(GameHudState.NoAmmo))
            {
                showReloadButton = this.slotManager_.SelectedSlot.isAvailableRealoadAmmo;
            }
            this.actionReloadButton_.gameObject.SetActive(showReloadButton);
        }

        private void HandleJumpButtonCilck()
        {
            // Jump goes straight to the input manager rather than through the broadcaster.
            this._inputManager.DoMobileJump();
        }

        private void HandleZoomButtonCilck()
        {
            this.hudBroadcaster_.SendZoomButtonPressed();
        }
        
        private void ReportActionButtonPressed(bool first)
        {
            this.pressed_ = true;
            this.hudBroadcaster_.SendActionButtonPressed(new BoolEventArguments(first));
        }

        public void PlayCooldown(float cooldownDuration)
        {
            // Only the fill part of the timeline is stretched to the real cooldown. A duration of
            // 0.25 gives a time scale of 4, so the fill lasts 0.25 s; a duration of 2 gives 0.5,
            // so the fill lasts 2 s. All three overlays restart together.
            var timeScale = 1f / cooldownDuration;
            this.cooldownSequence_.timeScale = timeScale;
            this.cooldownSequence_.Restart();
            this.cooldownAltSequence_.timeScale = timeScale;
            this.cooldownAltSequence_.Restart();
            this.cooldownReloadSequence_.timeScale = timeScale;
            this.cooldownReloadSequence_.Restart();
        }

        private void ReportActionButtonReleased(bool first)
        {
            // Clearing pressed_ makes the current fill end in a fade-out instead of another loop.
            this.pressed_ = false;
            this.hudBroadcaster_.SendActionButtonReleased(new BoolEventArguments(first));
        }

        private void ResetTimeAlpha()
        {
            // This runs at time 0 of each sequence and restores all three overlays to opaque,
            // undoing the fade from the previous run.
            this.actionButton_.cooldownSprite.alpha = 1f;
            this.actionAltButton_.cooldownSprite.alpha = 1f;
            this.actionReloadButton_.cooldownSprite.alpha = 1f;
        }

        private void ResetTimeScale()
        {
            // When the fill ends and fire is still held, all three cooldowns restart back to back.
            // Otherwise the time scale returns to 1, so the fade lasts one real second whatever
            // the cooldown length was.
            if (this.pressed_)
            {
                this.cooldownSequence_.Restart();
                this.cooldownAltSequence_.Restart();
                this.cooldownReloadSequence_.Restart();
            }
            else
            {
                this.cooldownSequence_.timeScale = 1f;
                this.cooldownAltSequence_.timeScale = 1f;
                this.cooldownReloadSequence_.timeScale = 1f;
            }
        }
    }
}
