/*
 * Weapon slot for the battle HUD. It hides pistol slots: the hover background is turned off in
 * Start, and the icon, images, value label and collider are disabled one update later. Hover
 * states swap the background sprite, and hovering out reports the slot to listeners unless the
 * selector is pressed. The slot also shows ammo as current over total, or a red no-ammo text.
 */
using System;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using UnityEngine;

namespace Game.Gui
{
  public class BattleWeaponSlot : WeaponSlot
  {
    public UISprite icon;
    /// <summary>
    /// Starts with an empty handler; it is raised only for MELEE slots.
    /// </summary>
    public event Action OnMeleeSlotClickAgain = () => { };
    private bool isPistol => this.slotType == ArtikulSlotType.PISTOL;

    protected override void Start()
    {
      if (this.hoverBackground != null && this.isPistol)
        this.hoverBackground.gameObject.SetActive(false);
      // The pistol visuals and collider are disabled one update after Start, not in Start itself.
      UnityEvent.OnNextUpdate(new Action(() => { this.DisablePistolSlot(); }));
    }

    private void DisablePistolSlot()
    {
      if (this.slotType != ArtikulSlotType.PISTOL)
        return;
      this.icon.enabled = false;
      if (this._back != null)
        this._back.enabled = false;
      this.image.enabled = false;
      this.value.enabled = false;
      this._boxCollider.enabled = false;
    }

    public override void OnSlotClick()
    {
      base.OnSlotClick();
    }

    public override void OnHoverInState()
    {
      if (this._back != null)
        this._back.spriteName = "bkg4_sliced_active";
      if (this.hoverBackground != null && (!BattleWeaponSlots.selectorWasPressed && !this.isPistol))
        this.hoverBackground.gameObject.SetActive(true);
    }

    public override void OnHoverOutState()
    {
      // The active background stays while the toggle is on.
      if (!this._toggle.value && this._back != null)
        this._back.spriteName = "bkg4_sliced";
      if (this.hoverBackground != null && !BattleWeaponSlots.selectorWasPressed)
        this.hoverBackground.gameObject.SetActive(false);
      // While the selector is pressed, hover-out is not reported, so BattleWeaponSelector keeps
      // the slot it recorded earlier.
      if (BattleWeaponSlots.selectorWasPressed)
        return;
      this.OnHoverOut((WeaponSlot) this);
    }

    public void OnMeleeSlotClick()
    {
      if (this.slotType != ArtikulSlotType.MELEE)
        return;
      this.OnMeleeSlotClickAgain();
    }

    public override void ResetToggle(bool isSet, bool notify = true)
    {
      // The hover background follows isSet even when the toggle already holds that value, so only
      // the toggle change is skipped.
      if (this.hoverBackground != null && !this.isPistol)
        this.hoverBackground.gameObject.SetActive(isSet);
      if (this._toggle == null || this._toggle.value == isSet)
        return;
      this._toggle.Set(isSet, notify);
      this.SetToggleState();
    }

    public void UpdateAmmo()
    {
      if (this.slotData == null)
      {
        Log.Error($"[{nameof (BattleWeaponSlot)}::{nameof (UpdateAmmo)}] Slot data is null");
      }
      else
      {
        // Ammo 0 and total 0 show the localized no-ammo text in red; any other pair, such as 12
        // and 60, shows "12/60" in white.
        if (this.slotData.ammo == (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt) 0 && this.slotData.allAmmo == (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt) 0)
        {
          this.value.text = UtilsLocalization.Localize("weaponslot.noammo");
          this.bullet.color = UnityEngine.Color.red;
          this.value.color = UnityEngine.Color.red;
        }
        else
        {
          this.value.text = this.slotData.ammo.ToString() + "/" + this.slotData.allAmmo;
          this.bullet.color = UnityEngine.Color.white;
          this.value.color = UnityEngine.Color.white;
        }
        Log.Info($"[{nameof (BattleWeaponSlot)}::UpdateAmmoCount] SlotType: {this.slotType}; Ammo: {this.slotData.ammo}; All ammo: {this.slotData.allAmmo}");
      }
    }
  }
}
