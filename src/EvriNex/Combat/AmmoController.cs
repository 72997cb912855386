/*
 * Tracks the loaded and reserve ammo of the selected slot and the reload state around it. Slot
 * changes and player spawns re-read the slot and its capacities from the content map and rebind
 * the reload inputs. TakeShot spends a round and recomputes the reload flags, and ReloadEntered
 * and ReloadExited bracket a reload that refills the slot on exit. Callers read the flags through
 * IsNeedReloadAmmo and IsOutOfAmmo, and death clears them and resets every slot's ammo.
 */
using SolleTo.Infrastructure;
using EvriNex.Content;
using EvriNex.Managers;
using EvriNex.Models;
using EvriNex.Player;

using UnityEngine;


namespace EvriNex.Combat
{
    public class AmmoController : ArtikulHandler
    {
        private SlotManager slotManager_;
        private MyPlayerManager playerManager_;
        private SlotData currentSlotData_;
        /// <summary>
        /// Taken from reload_all_shots: above zero, the slot refills from its allAmmo reserve; at
        /// zero or below, reloads fill to capacity for free.
        /// </summary>
        private int shotsAllAvalible_;
        /// <summary>
        /// Taken from reload_shots, this is the count ammo is refilled to; it is zero when the
        /// artikul is missing from the content map, and that turns the reload checks off.
        /// </summary>
        private int shotsAvalible_;
        private bool isNeedReload_;
        private bool isOutOfAmmo_;
        private bool isReloading_;
        /// <summary>
        /// Set when the selection changes during a reload, so ReloadExited ends the reload without
        /// refilling the newly selected slot.
        /// </summary>
        private bool isChangedSlotOnRealod_;
        
        /// <summary>
        /// Starts as an empty delegate so Invoke works with no subscribers; it fires on every
        /// TakeShot, even when no round was spent.
        /// </summary>
        public static System.Action TookShot = () => { };
        
        public AmmoController(PlayerStatsModel model, bool permanent)
        {
            SingletonManager.Get(out slotManager_);
            slotManager_.OnActiveSlotChanged += UpdateSelectedSlot;

            SingletonManager.Get(out playerManager_);
            playerManager_.PlayerSpawned += UpdateSelectedSlot;
            
            SetModel(model, true);
            model.Died += HandleDied;
        }

        public bool IsNeedReloadAmmo => isNeedReload_;
        public bool IsOutOfAmmo => isOutOfAmmo_;
        

        /// <summary>
        /// Clearing isReloading_ makes a pending ReloadExited return early, so a reload started
        /// before death never completes afterwards.
        /// </summary>
        private void HandleDied()
        {
            isNeedReload_ = false;
            isOutOfAmmo_ = false;
            isReloading_ = false;
            isChangedSlotOnRealod_ = false;

            slotManager_.ResetAllSlotsAmmo();
        }
        
        public void TakeShot()
        {
            if (!isNeedReload_ && !isOutOfAmmo_)
            {
                // A round is spent only while neither flag is set; the prefix decrement writes
                // ammo, and Max keeps it from going below zero.
                currentSlotData_.ammo = Mathf.Max(0, --currentSlotData_.ammo);
            }

            TookShot.Invoke();
            UpdateCheckNeedReload();

            // Grenade slots refill right after a throw; Reload passes through ReloadExited, so it
            // refills only while isReloading_ is set.
            if (currentSlotData_.isGrenade && !isOutOfAmmo_ && isNeedReload_)
            {
                Reload();
            }
        }

        public void ReloadEntered()
        {
            isReloading_ = true;
            isChangedSlotOnRealod_ = false;
        }

        public void ReloadExited()
        {
            if (!isReloading_)
            {
                return;
            }
            isReloading_ = false;
            
            isNeedReload_ = false;
            isOutOfAmmo_ = false;
            if (isChangedSlotOnRealod_)
            {
                return;
            }
            // The slot has no reserve pool, so ammo goes straight to capacity.
            if (shotsAllAvalible_ <= 0)
            {
                currentSlotData_.ammo = shotsAvalible_;
                UpdateCurrentSlot();
                return;
            }
            // Example: capacity 30, ammo 12, allAmmo 10 gives needReload 18, so ammo becomes 22
            // and allAmmo is clamped from -8 to 0; with allAmmo 50, ammo becomes 30 and allAmmo
            // 32.
            var needReload = shotsAvalible_ - currentSlotData_.ammo;
            currentSlotData_.ammo += currentSlotData_.allAmmo >= needReload ? needReload : (int)currentSlotData_.allAmmo;
            currentSlotData_.allAmmo = Mathf.Max(0, currentSlotData_.allAmmo - needReload);
            UpdateCurrentSlot();
        }

        public void Reload()
        {
            ReloadExited();
        }

        public void FillAmmo()
        {
            currentSlotData_.ammo = shotsAvalible_;
        }

        /// <summary>
        /// Bound to the HUD button and the R key, it only raises isNeedReload_, and only for
        /// reserve-using slots with reserve left that are not full.
        /// </summary>
        private void ForceReload()
        {
            if (currentSlotData_ == null || shotsAvalible_ <= 0 || shotsAllAvalible_ <= 0)
            {
                return;
            }
            var allAmmo = currentSlotData_.allAmmo;
            if (allAmmo <= 0)
            {
                return;
            }
            var ammo = currentSlotData_.ammo;
            if (ammo == shotsAvalible_)
            {
                return;
            }

            isNeedReload_ = true;
        }

        private void UpdateCheckNeedReload()
        {
            isNeedReload_ = false;
            isOutOfAmmo_ = false;

            if (currentSlotData_ == null || shotsAvalible_ <= 0)
            {
                return;
            }
            UpdateCurrentSlot();
            if (currentSlotData_.ammo > 0)
            {
                return;
            }

            var allAmmo = currentSlotData_.allAmmo;
            var isAllAmmoExists = shotsAllAvalible_ > 0;
            // When the slot is empty: with no reserve pool it always needs a reload; with one, any
            // reserve left means a reload and an empty reserve means out of ammo.
            isNeedReload_ = !isAllAmmoExists || allAmmo > 0;
            isOutOfAmmo_ = isAllAmmoExists && allAmmo == 0;
        }

        private void UpdateActionReload()
        {
            if (currentSlotData_ == null)
            {
                return;
            }
            var isAvailable = currentSlotData_.isAvailableRealoadAmmo;
            
            SingletonManager.Get<GameEngineHudBroadcaster>(out var broadcaster);
            if (broadcaster != null)
            {
                // Unsubscribing first keeps one handler per source however often the slot changes,
                // and slots without isAvailableRealoadAmmo end with none.
                broadcaster.OnReloadButtonPressed -= ForceReload;
                if (isAvailable)
                {
                    broadcaster.OnReloadButtonPressed += ForceReload;
                }
            }

            SingletonManager.Get<InputManager>(out var inputManager);
            if (inputManager != null)
            {
                inputManager.ButtonPressed -= OnReloadPressed;
                if (isAvailable)
                {
                    inputManager.ButtonPressed += OnReloadPressed;
                }
            }
        }

        private void OnReloadPressed(object sender, InputEventArgs e)
        {
            if(e.keyCode != KeyCode.R)
            {
                return;
            }
            ForceReload();
        }

        public void ItemChanged()
        {
            UpdateCheckNeedReload();
        }

        private void UpdateSelectedSlot()
        {
            // This must run before currentSlotData_ is replaced, because it compares the old
            // slot's name with the new selection; it is only true mid-reload.
            isChangedSlotOnRealod_ = isReloading_ && currentSlotData_ != null && !currentSlotData_.name.Equals(slotManager_.SelectedSlot.name);
            currentSlotData_ = slotManager_.SelectedSlot;
            
            shotsAvalible_ = 0;
            shotsAllAvalible_ = 0;
            if (GameEngineContentMap.Artikuls.TryGetValue(currentSlotData_.artikul, out var artikulData))
            {
                shotsAvalible_ = artikulData.reload_shots;
                shotsAllAvalible_ = artikulData.reload_all_shots;
            }
            
            isNeedReload_ = false;
            UpdateActionReload();
        }

        private void UpdateCurrentSlot()
        {
            if (currentSlotData_ == null || currentSlotData_.slotView == null)
            {
                return;
            }
            currentSlotData_.slotView.UpdateSlotView();
        }
    }
}
