using Content;
using EvriNex.Combat;
using EvriNex.Content;
using EvriNex.Gui;
using EvriNex.Managers;
using EvriNex.Models;
using SolleTo.Infrastructure;
using UnityEngine;

namespace EvriNex.Player
{
    /// <summary>
    /// The local player's weapon handling: runs the item of the selected slot while a match's
    /// controls are on (an empty slot holds the bare hand, as the HUD shows it). The action (the
    /// fire slot, V, the melee and grenade slots' press, or the
    /// crosshair on an enemy with auto-fire) uses it once per cooldown: a melee item strikes
    /// along the crosshair, a projectile weapon launches its projectile, any other sends its shot
    /// along the crosshair (CombatInteraction tells the hits to the server); ammo is taken, an
    /// empty or asked-for clip reloads first. A dig swings the hand at the block. Changing the
    /// item takes the hand a frame.
    /// </summary>
    public class MyPlayerActionsController
    {
        // Actions of the model (what other players see): the weapon used, the hand digging, out
        // of ammo, the use ended.
        private const int ActionHit = 1;
        private const int ActionDig = 2;
        private const int ActionOutOfAmmo = 5;
        private const int ActionDone = 6;
        private const float MinCooldown = 0.1f;

        private readonly MyPlayerStatsModel model_;
        private readonly MyPlayerInputController controller_;
        private readonly SpreadAimGenerator spread_ = new SpreadAimGenerator();
        private readonly ReductionAimController reductionAim_;
        private PermanentUnityEvent unityEvent_;
        private GameEngineHudBroadcaster hudBroadcaster_;
        private CombatInteraction combat_;
        private ProjectileController projectile_;
        private GameObject hand_;
        private int handArtikul_;
        private bool projectilePhysics_;
        private bool attackPressed_;
        private bool reloading_;
        private float reloadEnds_;
        private float nextActionTime_;

        public AmmoController AmmoController { get; private set; }

        public MyPlayerActionsController(MyPlayerStatsModel model, MyPlayerInputController controller)
        {
            model_ = model;
            controller_ = controller;
            reductionAim_ = new ReductionAimController(controller.ActionsHandler.SetReductionAim);
            model_.SelectedArtikulChanged += HandleSelectedArtikulChanged;
            model_.Died += HandleDied;
            model_.Ressurected += HandleRessurected;
            if (SingletonManager.TryGet(out unityEvent_))
                unityEvent_.Subscribe(UnityEventType.Update, UnityUpdate);
            Resubscribe();
        }

        /// <summary>
        /// A new ammo controller subscribes to the slot and player managers of now; the weapon is
        /// taken in hand anew in the new state.
        /// </summary>
        public void Resubscribe()
        {
            AmmoController = new AmmoController(model_, true);
            if (hudBroadcaster_ != null)
                hudBroadcaster_.OnActionButtonPressed -= HandleActionButtonPressed;
            if (SingletonManager.TryGet(out hudBroadcaster_))
                hudBroadcaster_.OnActionButtonPressed += HandleActionButtonPressed;
            MeleeAttackController melee;
            if (SingletonManager.TryGet(out melee))
            {
                melee.OnMeleeAttackProcessingChange -= HandleMeleeAttackProcessingChange;
                melee.OnMeleeAttackProcessingChange += HandleMeleeAttackProcessingChange;
            }
            DropWeapon();
            reloading_ = false;
            attackPressed_ = false;
        }

        /// <summary>
        /// A press of the action counts even if it is released before the next frame; one that
        /// digs (a tool at a block) does not.
        /// </summary>
        private void HandleActionButtonPressed(BoolEventArguments args)
        {
            if (combat_ != null && !(combat_.LookingAt == LookingAt.Voxel && !combat_.IsRangedWeapon))
                attackPressed_ = true;
        }

        /// <summary>
        /// The melee slot's press selects the melee item (and its end the item before it), then
        /// waits for the hand to take it: a melee item already in hand is taken anew.
        /// </summary>
        private void HandleMeleeAttackProcessingChange(bool processing)
        {
            ArtikulsEntries artikul;
            if (GameEngineContentMap.Artikuls.TryGetValue(model_.SelectedArtikul, out artikul)
                && artikul.artikul_slot_type == (int)ArtikulSlotType.MELEE)
                HandleSelectedArtikulChanged(artikul.id);
        }

        private void HandleSelectedArtikulChanged(int artikulId)
        {
            GameEngineHudBroadcaster hud;
            if (!SingletonManager.TryGet(out hud))
                return;
            hud.HandleMyPlayerHandItemSwitchStarted(artikulId);
            UnityEvent.OnNextUpdate(() =>
            {
                if (SingletonManager.TryGet(out hud))
                    hud.HandleMyPlayerHandItemSwitched(artikulId);
            });
        }

        private void HandleDied()
        {
            reloading_ = false;
            attackPressed_ = false;
            spread_.FullResetSpread();
            controller_.ActionsHandler.SetAction(PlayerActions.Dead);
        }

        private void HandleRessurected()
        {
            controller_.ActionsHandler.SetAction(PlayerActions.None);
        }

        private void UnityUpdate()
        {
            ArtikulsEntries artikul;
            if (!model_.EnableInput || model_.IsDead || !SingletonManager.TryGet(out combat_)
                || !GameEngineContentMap.Artikuls.TryGetValue(model_.SelectedArtikul != 0 ? model_.SelectedArtikul : GameEngineContentMap.EngineConstants.HAND_ARTICUL_ID, out artikul))
            {
                return;
            }
            if (artikul.id != handArtikul_)
                TakeWeapon(artikul);

            bool digging = model_.uiAction == ActionDig;
            if (digging)
                attackPressed_ = false;
            bool attacking = !digging && (model_.uiAction == ActionHit || attackPressed_
                || (combat_.useAutoFire && artikul.isAutofireAvailable && combat_.LookingAt == LookingAt.Enemy));
            reductionAim_.SetState(attacking);

            if (reloading_)
            {
                if (Time.time >= reloadEnds_)
                    EndReload();
                return;
            }
            SlotManager slotManager;
            SingletonManager.TryGet(out slotManager);
            SlotData slot = slotManager != null ? slotManager.SelectedSlot : null;
            bool askedReload = AmmoController.IsNeedReloadAmmo && slot != null && slot.ammo > 0;
            if (!attacking && !digging && !askedReload)
            {
                if (model_.action == ActionHit || model_.action == ActionDig)
                    controller_.ActionsHandler.SetAction(ActionDone);
                return;
            }
            if (Time.time < nextActionTime_ || model_.isInWeaponChanging)
                return;
            if (digging)
            {
                SingletonManager.Get<InstrumentInteraction>().GetToolDamage(default, out _, out float delay, out _);
                nextActionTime_ = Time.time + Mathf.Max(delay, MinCooldown);
                controller_.ActionsHandler.SetAction(ActionDig);
                controller_.ActionsHandler.Contact();
                return;
            }
            if (AmmoController.IsNeedReloadAmmo)
            {
                nextActionTime_ = Time.time + MinCooldown;
                StartReload(artikul);
                return;
            }
            if (!reductionAim_.IsComplete())
                return;
            attackPressed_ = false;
            nextActionTime_ = Time.time + Mathf.Max(artikul.cooldown, MinCooldown);
            if (AmmoController.IsOutOfAmmo)
            {
                controller_.ActionsHandler.SetAction(ActionOutOfAmmo);
                return;
            }
            Shoot(artikul, slot);
        }

        private void Shoot(ArtikulsEntries artikul, SlotData slot)
        {
            controller_.ActionsHandler.SetAction(ActionHit);
            float spreadAim = spread_.SpreadShoot();
            CameraManager camera;
            if (!artikul.ranged && SingletonManager.TryGet(out camera) && camera.PlayerCamera != null)
                combat_.StartHitting(model_, artikul, camera.Transform.position, camera.Transform.forward, spreadAim);
            else if (projectile_ != null && projectilePhysics_)
                projectile_.ProjectileShot(new ProjectileModel { type = ProjectileType.Sky });
            else if (projectile_ != null)
                projectile_.SendProjectile(model_, artikul, spreadAim);
            if (slot != null && (slot.isAvailableRealoadAmmo || slot.isGrenade))
                AmmoController.TakeShot();
            if (hudBroadcaster_ != null)
                hudBroadcaster_.SendPlayCooldown(artikul.cooldown);
            reductionAim_.CheckNeedReset(true);
        }

        /// <summary>
        /// The reload takes the weapon's reload time, unless the HUD objects (and changes the
        /// weapon instead).
        /// </summary>
        private void StartReload(ArtikulsEntries artikul)
        {
            if (!controller_.ActionsHandler.CanReload())
                return;
            reloading_ = true;
            reloadEnds_ = Time.time + artikul.reload_time;
            AmmoController.ReloadEntered();
            spread_.SpreadReload();
            if (hudBroadcaster_ != null)
                hudBroadcaster_.SendPlayReload(artikul.reload_time);
        }

        private void EndReload()
        {
            reloading_ = false;
            AmmoController.ReloadExited();
            controller_.ActionsHandler.CompleteReload();
            controller_.ActionsHandler.SetAction(ActionDone);
        }

        /// <summary>
        /// The weapon in hand: its projectiles leave from the hand under the eyes.
        /// </summary>
        private void TakeWeapon(ArtikulsEntries artikul)
        {
            DropWeapon();
            handArtikul_ = artikul.id;
            reductionAim_.UpdateSelectedItem(artikul);
            spread_.SetArtikul(artikul, true);
            if (hand_ == null)
            {
                hand_ = new GameObject("Hand");
                hand_.transform.SetParent(controller_.EyesTransform, false);
                hand_.transform.localPosition = new Vector3(0.25f, -0.25f, 0.5f);
            }
            projectile_ = new ProjectileController(artikul.id, true);
            if (!projectile_.Render())
            {
                projectile_.Dispose();
                projectile_ = null;
                return;
            }
            projectile_.UpdateModel(hand_);
            projectile_.PojectileAnimationComplete += controller_.ReportProjectileHit;
            projectilePhysics_ = ContentMap.Projectiles != null && ContentMap.Projectiles.ContainsKey(artikul.projectile_id);
        }

        private void DropWeapon()
        {
            handArtikul_ = 0;
            if (projectile_ == null)
                return;
            projectile_.PojectileAnimationComplete -= controller_.ReportProjectileHit;
            projectile_.Dispose();
            projectile_ = null;
        }
    }
}
