/*
 * Drives the battle HUD's consumable and action buttons: it forwards presses from each slot widget
 * to its own public delegates, and refreshes which consumable slots are shown and what counts they
 * display. Handlers are attached in OnEnable and detached in OnDisable, so forwarding only happens
 * while the component is enabled. UpdateConsumableSlots assigns content and slot data to the
 * grenade, aid and melee slots from a dictionary keyed by slot type, then calls UpdateAmmoCount.
 * UpdateAmmoCount hides emptied non-melee slots, reports an emptied grenade slot, and updates the
 * separate ammo counter for the selected weapon.
 */
using System;
using System.Collections.Generic;
using Game.Tutorial;
using UnityEngine;
using EvriNex;
using EvriNex.Content;
using EvriNex.Managers;
using EvriNex.Models;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Player;

namespace Game.Gui
{
	public sealed class BattleActionSlots : MonoBehaviour
	{
		public BattleConsumeSlot grenadeSlot;
		public BattleConsumeSlot aidSlot;

		public BattleActionSlot zoomSlot;
		public BattleActionSlot reloadSlot;
		public BattleFireActionSlot fireSlot;
		public BattleActionSlot jumpSlot;

		public BattleAmmoCounter ammoCounter;

		public BattleMeleeAttackSlot meleeAttackSlot;

		[HideInInspector]
		public UIWidget meleeAttackSlotWidget;

		/// <summary>
		/// Each delegate starts with an empty handler, so it can be invoked without a null check
		/// even when nobody has subscribed.
		/// </summary>
		public Action<ArtikulSlotType> OnConsumableSlotClicked = delegate {};
		public Action<ActionType> OnActionSlotPress = delegate {};
		public Action<ActionType> OnActionSlotRelease = delegate {};

		/// <summary>
		/// Raised from UpdateAmmoCount when the grenade slot's combined ammo reaches zero; it
		/// receives that slot's data.
		/// </summary>
		public Action<SlotData> OnGrenadeSlotEmpty = delegate {};
		
		/// <summary>
		/// Built in Awake, so the slot fields must be assigned before then; the melee slot is
		/// included, but this class never changes its visibility.
		/// </summary>
		private BattleConsumeSlot[] _consSlots;

		public enum ActionType
		{
			Reload,
			Zoom,
			Fire,
			Jump,
			MeleeAttack
		}

		void Awake()
		{
			_consSlots = new BattleConsumeSlot[] {grenadeSlot, aidSlot, meleeAttackSlot};
		}

		void OnEnable()
		{
			Subscribe();
		}

		void OnDisable()
		{
			Unsubscribe();
		}

		public void UpdateConsumableSlots(Dictionary<int, SlotData> slots, SlotData selectedSlot, ArtikulsEntries selectedArtikulData)
		{
			ArtikulsEntries artikulData = null;

			// artikulData persists across iterations: when a slot has no SlotData it keeps the
			// previous slot's entry, but slotData becomes null, so IsEmpty still reports the slot
			// as empty.
			for (int i = 0; i < _consSlots.Length; ++i)
			{
				BattleConsumeSlot slot = _consSlots[i];
				SlotData consSlot;

				// TryGetValue leaves consSlot null when the slot type has no entry, and that null
				// is what marks the slot as empty below.
				slots.TryGetValue((int) slot.artikulSlotType, out consSlot);

				bool hasArtikullInSlot = consSlot != null;

				if (hasArtikullInSlot)
				{
					GameEngineContentMap.Artikuls.TryGetValue(consSlot.artikul, out artikulData);
				}
                
				slot.artikulData = artikulData;
				slot.slotData = consSlot;
				// The melee slot stays visible whether or not it has data.
				if(slot.artikulSlotType != ArtikulSlotType.MELEE)
				{
					slot.gameObject.SetActive(hasArtikullInSlot);
					
				}
			}
			UpdateAmmoCount(selectedSlot, selectedArtikulData);
		}
		
		public void UpdateAmmoCount(SlotData selectedSlot, ArtikulsEntries selectedArtikulData)
		{
			for (int i = 0; i < _consSlots.Length; ++i)
			{
				BattleConsumeSlot slot = _consSlots[i];

				// Skips slots without data and slots that are already hidden, including any just
				// hidden by UpdateConsumableSlots.
				if (slot.IsEmpty || !slot.gameObject.activeSelf)
				{
					continue;
				}
                var artikulData = slot.slotData;
				// The shown count is loaded plus reserve ammo, e.g. ammo 1 and allAmmo 2 display
				// 3.
				int amount = artikulData.ammo + artikulData.allAmmo; 
				bool isMeleeAttackSlot = slot.artikulSlotType == ArtikulSlotType.MELEE;
				bool needToClearSlot = amount == 0 && !isMeleeAttackSlot;

				if (needToClearSlot && slot == grenadeSlot)
				{
					OnGrenadeSlotEmpty(slot.slotData);
				}
				// Every slot reaching this point is active, so this hides exactly the slots that
				// need clearing.
				if (slot.gameObject.activeSelf == needToClearSlot)
				{
					slot.gameObject.SetActive(false );
				}

				if (!needToClearSlot)
				{
					slot.value.text = amount.ToString();
					ArtikulsEntries _data;
                    GameEngineContentMap.Artikuls.TryGetValue(artikulData.artikul, out _data);
					// For entries with type_id 6 and amount_for_life 0, the count label is left
					// blank.
					if (_data != null && _data.type_id == 6) 
                    {
						if (_data.amount_for_life == 0) {
							slot.value.text = string.Empty;
						}
					}
				}
			}

			// The counter is shown only when both selection arguments are given and the selected
			// slot allows reloading; otherwise it is hidden.
			if (selectedSlot != null && selectedArtikulData != null)
			{
				if (selectedSlot.isAvailableRealoadAmmo)
				{
					ammoCounter.UpdateAmmoCounter(selectedSlot.ammo,
						selectedArtikulData.reload_shots, 
						selectedSlot.allAmmo);
				}

				ammoCounter.gameObject.SetActive(selectedSlot.isAvailableRealoadAmmo);
			}
			else
			{
				ammoCounter.gameObject.SetActive(false);
			}
		}

		public void OnReductionAimStateChanged(bool isAttacking, float progress, float time)
		{
			fireSlot.OnReductionAimStateChanged(isAttacking, progress, time);
		}

		private void Subscribe()
		{
			grenadeSlot.OnSlotSelect += OnConsumableSlotClick;
			aidSlot.OnSlotSelect += OnConsumableSlotClick;
			meleeAttackSlot.OnSlotSelect += OnConsumableSlotClick;

			zoomSlot.OnSlotPress += OnActionPress;
			zoomSlot.OnSlotRelease += OnActionRelease;
			reloadSlot.OnSlotPress += OnActionPress;
			reloadSlot.OnSlotRelease += OnActionRelease;
			fireSlot.OnSlotPress += OnActionPress;
			fireSlot.OnSlotRelease += OnActionRelease;
			jumpSlot.OnSlotPress += OnActionPress;
			jumpSlot.OnSlotRelease += OnActionRelease;
		}

		private void Unsubscribe()
		{
			grenadeSlot.OnSlotSelect -= OnConsumableSlotClick;
			aidSlot.OnSlotSelect -= OnConsumableSlotClick;
			meleeAttackSlot.OnSlotSelect -= OnConsumableSlotClick;

			zoomSlot.OnSlotPress -= OnActionPress;
			zoomSlot.OnSlotRelease -= OnActionRelease;
			reloadSlot.OnSlotPress -= OnActionPress;
			reloadSlot.OnSlotRelease -= OnActionRelease;
			fireSlot.OnSlotPress -= OnActionPress;
			fireSlot.OnSlotRelease -= OnActionRelease;
			jumpSlot.OnSlotPress -= OnActionPress;
			jumpSlot.OnSlotRelease -= OnActionRelease;
		}

		private void OnConsumableSlotClick(ArtikulSlotType type)
		{
			OnConsumableSlotClicked(type);
		}

		private void OnActionPress(ActionType type)
		{
			OnActionSlotPress(type);
		}

		private void OnActionRelease(ActionType type)
		{
			OnActionSlotRelease(type);
		}
	}
}
