/*
 * Remembers the last weapon slot the pointer left, using the OnHoverOut events of the slots it
 * subscribes to. At drag end, it switches that slot's toggle on with notification, unless clicks
 * are blocked or the slot is a pistol slot. ActiveSelected swaps the icon between the on and off
 * gradient pairs.
 */
using System.Collections.Generic;
using SolleTo.Utils;

namespace Game.Gui
{
  public class BattleWeaponSelector : UnityEngine.MonoBehaviour
  {
    public UISprite icon;
    private BattleWeaponSlot _lastWeaponSlot;
    private bool _activeSelected;
    private UnityEngine.Color[] _gradientOff = new UnityEngine.Color[2]
    {
      new UnityEngine.Color(0.73f, 0.81f, 0.71f, 1f),
      new UnityEngine.Color(0.63f, 0.7f, 0.62f, 1f)
    };
    private UnityEngine.Color[] _gradientOn = new UnityEngine.Color[2]
    {
      new UnityEngine.Color(1f, 0.99f, 0.06f, 1f),
      new UnityEngine.Color(0.98f, 0.75f, 0.004f, 1f)
    };

    public bool ActiveSelected
    {
      get
      {
        return this._activeSelected;
      }
      set
      {
        this._activeSelected = value;
        if (value)
        {
          this.icon.gradientTop = this._gradientOn[0];
          this.icon.gradientBottom = this._gradientOn[1];
        }
        else
        {
          this.icon.gradientTop = this._gradientOff[0];
          this.icon.gradientBottom = this._gradientOff[1];
        }
      }
    }

    public bool BlockButtonClick { get; set; }

    /// <summary>
    /// Unsubscribe should get the same list so that no handler stays attached.
    /// </summary>
    public void Subscribe(List<BattleWeaponSlot> weaponSlots)
    {
      for (int index = 0; index < weaponSlots.Count; ++index)
      {
        BattleWeaponSlot weaponSlot = weaponSlots[index];
        weaponSlot.OnHoverOut += this.RegisterLastWeaponSlot;
      }
    }

    public void Unsubscribe(List<BattleWeaponSlot> weaponSlots)
    {
      for (int index = 0; index < weaponSlots.Count; ++index)
      {
        BattleWeaponSlot weaponSlot = weaponSlots[index];
        weaponSlot.OnHoverOut -= this.RegisterLastWeaponSlot;
      }
    }

    /// <summary>
    /// A slot that is not a BattleWeaponSlot is stored as null, and OnDragEnd then does nothing.
    /// </summary>
    private void RegisterLastWeaponSlot(WeaponSlot weaponSlot)
    {
      this._lastWeaponSlot = weaponSlot as BattleWeaponSlot;
    }

    private void OnDragEnd()
    {
      // A block drops the remembered slot, so this drag end selects nothing.
      if (this.BlockButtonClick)
        this._lastWeaponSlot = (BattleWeaponSlot) null;
      if (this._lastWeaponSlot == null || this._lastWeaponSlot.slotType == ArtikulSlotType.PISTOL)
        return;
      this._lastWeaponSlot.ResetToggle(true, true);
      // Cleared so a later drag end does not reselect the same slot.
      this._lastWeaponSlot = (BattleWeaponSlot) null;
    }
  }
}
