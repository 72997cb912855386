/*
 * Shows the current weapon's loaded ammo, the reserve total, and a slider filled as loaded ammo
 * over magazine size, e.g. 15 of 30 gives 0.5.
 */
using UnityEngine;

namespace Game.Gui
{
	public sealed class BattleAmmoCounter : MonoBehaviour
	{
		public UILabel ammoValue;
		public UILabel ammoValueMax;
		public UISlider ammoSlider;

		public void UpdateAmmoCounter(int ammo, int ammoReload, int ammoMax)
		{
			ammoValue.text = ammo.ToString();

			ammoValueMax.text = "/" + ammoMax;

			float ammoProgress = (ammo / 1f) / ammoReload;
			ammoSlider.value = ammoProgress;
		}

		public void SetAmmoValueMaxVisibilityByActiveWeaponSlotType(int type)
		{
			// Type 14 hides the maximum label.
			bool isMelee = type == 14;

			ammoValueMax.gameObject.SetActive(!isMelee);
		}
	}
}
