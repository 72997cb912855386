/*
 * Base class for tutorial hints. The controller calls Process to try showing a hint and TryRelease
 * to ask whether an event may end the current hint. It then calls Release to end it, and the
 * return value tells the controller whether to clear its previous step. The shared helpers find
 * the player's equipped weapon for a slot type and test whether its upgrade can be bought now,
 * given the player's level and money.
 */
using System.Collections.Generic;
using SolleTo.Utils;
using EvriNex;
using EvriNex.Content;
using EvriNex.Models;
using ContentMap = EvriNex.Content.GameEngineContentMap;

namespace Game.Tutorial
{
	public abstract class TutorialStep
	{
		/// <summary>
		/// Links a weapon slot type to its inventory UI element id and the localization key for its
		/// advice.
		/// </summary>
		public struct ArtikulSlotRecord
		{
			public int UIElementIndex;
			public string adviceMessage;
		}

		public Dictionary<int, ArtikulSlotRecord> ArtikulSlotsInformation;

		protected TutorialStep()
		{
			// Built for each instance. It covers the automatic, shotgun and rocket launcher slots,
			// and only these are searched by CheckAvailableUpgrades.
			var dict = new Dictionary<int, ArtikulSlotRecord>()
			{
				{
					(int)ArtikulSlotType.AUTOMATIC,
					new ArtikulSlotRecord()
					{
						UIElementIndex = TutorialInventoryUIElementsExtractor.AutomaticSlot,
						adviceMessage = "ui.tutorials.upgrade.step_2",
					}
				},
				{
					(int)ArtikulSlotType.SHOTGUN,
					new ArtikulSlotRecord()
					{
						UIElementIndex = TutorialInventoryUIElementsExtractor.ShotGunSlot,
						adviceMessage = "ui.tutorials.upgrade.step_2_1",
					}
				},
				{
					(int)ArtikulSlotType.ROCKET_LAUNCHER,
					new ArtikulSlotRecord()
					{
						UIElementIndex = TutorialInventoryUIElementsExtractor.RocketLauncherSlot,
						adviceMessage = "ui.tutorials.upgrade.step_2_2",
					}
				},
			};
			ArtikulSlotsInformation = dict;
		}
		
		/// <summary>
		/// Returns true when the step has set up the widget and becomes current; false lets the
		/// next step in the controller's list try.
		/// </summary>
		public abstract bool Process(TutorialEnvironmentWrapper environment);

		/// <summary>
		/// By default, ending the step clears the controller's previous step.
		/// </summary>
		public virtual bool Release(TutorialEnvironmentWrapper environment, TutorialEventType eventType)
		{
			return true;
		}

		/// <summary>
		/// By default, any event may end the step.
		/// </summary>
		public virtual bool TryRelease(TutorialEnvironmentWrapper environment, TutorialEventType eventType)
		{
			return true;
		}

		protected bool CheckAvailableUpgrade(TutorialEnvironmentWrapper environment, ArtikulSlotType artikulSlotType)
		{
			ArtikulsEntries artikulData = null;
			return CheckAvailableUpgrade(environment, artikulSlotType, out artikulData);
		}
		
		protected bool CheckAvailableUpgrades(TutorialEnvironmentWrapper environment)
		{
			ArtikulsEntries artikulData = null;
			ArtikulSlotType artikulSlotType = ArtikulSlotType.NONE;
			return CheckAvailableUpgrades(environment, out artikulSlotType, out artikulData);
		}
		
		/// <summary>
		/// Walks ArtikulSlotsInformation and reports the first slot type met whose weapon can be
		/// upgraded, along with its content entry. The reported slot type is read from that entry,
		/// which matches the key checked. On false, artikulSlotType stays NONE.
		/// </summary>
		protected bool CheckAvailableUpgrades(TutorialEnvironmentWrapper environment, 
			out ArtikulSlotType artikulSlotType,
			out ArtikulsEntries artikulData)
		{
			artikulData = null;
			artikulSlotType = ArtikulSlotType.NONE;
			foreach (var iter in ArtikulSlotsInformation)
			{
				if (CheckAvailableUpgrade(environment,(ArtikulSlotType)iter.Key, out artikulData))
				{
					artikulSlotType = (ArtikulSlotType)artikulData.artikul_slot_type;
					return CheckAvailableUpgrade(environment,(ArtikulSlotType)iter.Key, out artikulData);
				}
			}
			return false;
		}
    
		protected bool CheckAvailableUpgrade(TutorialEnvironmentWrapper environment, 
			ArtikulSlotType artikulSlotType, out ArtikulsEntries artikulData)
		{
			artikulData = null;
			SlotData slotData;
			if (GetSlotByType(artikulSlotType, environment, out artikulData, out slotData) == false)
			{
				return false;
			}

			// A weapon without upgrade data cannot be upgraded.
			var upgradeLevelData = artikulData.shopItem.upgrade;
			if (upgradeLevelData == null)
			{
				return false;
			}

			// Any player below requiredLevel fails here. For example, a required level of 5 rejects
			// players at level 4.
			if (environment.myPlayerManager.model.level < upgradeLevelData.requiredLevel)
			{
				return false;
			}
			
			// Last check: the player's money in the upgrade's currency must cover its cost.
			bool purchaseable = environment.myPlayerManager.IsEnoughMoney(upgradeLevelData.money_type, upgradeLevelData.money_cnt);
			return purchaseable;
		}

		protected bool GetSlotByType(
			ArtikulSlotType slotType,
			TutorialEnvironmentWrapper environment,
			out ArtikulsEntries artikulData,
			out SlotData slotData
		)
		{
			slotData = null;
			artikulData = null;
			// Only the slot list under key 'p' is searched. The first non-empty slot whose content
			// entry has the requested slot type wins.
			List<SlotData> weaponSlots = environment.slotManager.slots['p'];
			foreach (var data in weaponSlots)
			{
				if (data == null || data.IsEmpty)
				{
					continue;
				}

				if (ContentMap.Artikuls.TryGetValue(data.artikul, out artikulData) == false)
				{
					continue;
				}

				if (artikulData.artikul_slot_type != (int)slotType)
				{
					// Cleared on a mismatch so that a failed search does not hand back an entry of
					// another slot type.
					artikulData = null;
					continue;
				}

				slotData = data;
				break;
			}

			return slotData != null;
		}
	}
}
