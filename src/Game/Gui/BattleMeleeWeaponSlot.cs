/*
 * Marks this slot as the MELEE slot and switches its icon between two top-and-bottom gradient
 * colour pairs, from the yellow "on" pair to the muted green "off" pair.
 */
using UnityEngine;

namespace Game.Gui
{
  public class BattleMeleeWeaponSlot : BattleWeaponSlot
  {
    private Color[] _gradientOff = new Color[2]
    {
      new Color(0.73f, 0.81f, 0.71f, 1f),
      new Color(0.63f, 0.7f, 0.62f, 1f)
    };
    private Color[] _gradientOn = new Color[2]
    {
      new Color(1f, 0.99f, 0.06f, 1f),
      new Color(0.98f, 0.75f, 0.004f, 1f)
    };

    protected override void Awake()
    {
      base.Awake();
      // Set after base.Awake, so BattleMeleeSlots sees MELEE and keeps this slot visible and its
      // count hidden.
      this.slotType = ArtikulSlotType.MELEE;
    }

    public void SetGradient(bool isOn)
    {
      if (isOn)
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
}
