/*
 * Fire button whose visibility UpdateSlot derives from the selected entry and the combat state,
 * and whose alpha fades to mark aim reduction. After UpdateSlot marks reduction aim as active,
 * OnReductionAimStateChanged tweens the alpha to 0.5 or 1 over the given time.
 */
using System;
using System.Collections.Generic;
using EvriNex.Content;
using EvriNex.Player;
using DG.Tweening;

namespace Game.Gui
{
	public sealed class BattleFireActionSlot : BattleActionSlot
	{
		public UISprite button;

		private Tween _alphaTween;
		private bool _isActiveReductionAim;

		/// <summary>
		/// Whenever combat interaction and an entry are present, the button is hidden for these
		/// slot types.
		/// </summary>
		private HashSet<ArtikulSlotType> _disableFire;

		public BattleFireActionSlot()
		{
			_disableFire = new HashSet<ArtikulSlotType>();
			_disableFire.Add(ArtikulSlotType.BLOCK_1);
			_disableFire.Add(ArtikulSlotType.BLOCK_2);
			_disableFire.Add(ArtikulSlotType.BLOCK_3);
		}

		public void UpdateSlot(ArtikulsEntries selectedArtikulData)
		{
			CombatInteraction combatInteraction;
			SingletonManager.Get(out combatInteraction);

			// The button defaults to hidden when combat interaction or the selected entry is
			// missing.
			bool isDesableFire = true;

			bool isWeaponBlocked = false;

			if (combatInteraction != null && selectedArtikulData != null)
			{
				bool isWeaponWithAim = selectedArtikulData.is_weapon_aiming == 0 &&
				                       selectedArtikulData.skills.ContainsKey(21);

				// The button shows only if isWeaponBlocked is true, autofire does not apply and
				// the slot type is not a block type; e.g. a weapon that passes the aim check shows
				// only while zooming.
				isWeaponBlocked = !isWeaponWithAim || (isWeaponWithAim && combatInteraction.IsZooming);
				isDesableFire = combatInteraction.useAutoFire &&
				                selectedArtikulData.isAutofireAvailable ||
				                _disableFire.Contains((ArtikulSlotType) selectedArtikulData.artikul_slot_type) ||
				                !isWeaponBlocked;
			}

			gameObject.SetActive(!isDesableFire);

			_isActiveReductionAim = false;

			if (!isDesableFire)
			{
				if (selectedArtikulData.reduction_aim_cooldown > 0 && selectedArtikulData.cooldown > 0 ||
				    selectedArtikulData.reduction_aim_time > 0)
				{
					_isActiveReductionAim = true;
				}
			}
			// Fades to 0.5 over half a second when reduction aim is active, otherwise back to 1.
			float alphaFrom = !_isActiveReductionAim ? 1 : 0.5F;
			StartTween(alphaFrom, 0.5f);
		}

		public void OnReductionAimStateChanged(bool isAttacking, float progress, float time)
		{
			if (!_isActiveReductionAim)
			{
				StopTween();
				button.alpha = 1f;
				return;
			}

			float alphaTo = !isAttacking ? 0.5F : 1;

			StartTween(alphaTo, time);
		}

		private void StartTween(float alpha, float time)
		{
			StopTween();
			// The previous tween is killed first, so only one tween animates the alpha at a time.
			_alphaTween = DOTween.To(delegate { return button.alpha; },
				delegate(float a) { button.alpha = a; }, alpha, time).SetEase(Ease.Linear);
		}

		private void StopTween()
		{
			if (_alphaTween == null)
			{
				return;
			}

			_alphaTween.Kill();
			_alphaTween = null;
		}
	}
}
