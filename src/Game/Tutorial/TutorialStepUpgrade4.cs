/*
 * Points at the shop's upgrade button for the player's first weapon upgrade. It shows only while
 * the saved stage is None, the player is level 2 or higher and statistics report no weapon
 * upgrades. Some weapon must also be upgradeable now, and it must be the slot and item selected in
 * the shop. Pressing the upgrade button moves the stage to UpgradeComplete, which enables steps 5
 * to 7.
 */
using SolleTo.Utils;
using UnityEngine;

namespace Game.Tutorial
{	
	public sealed class TutorialStepUpgrade4 : TutorialStep
	{

		public TutorialStepUpgrade4()
		{
		}
		
		public override bool Process(TutorialEnvironmentWrapper environment)
		{
			if (CheckNeeds(environment) == false) return false;

			var element = environment.shopUIWidgetExtractor.GetElement(
				TutorialShopUIElementsExtractor.UpgradeButton
			);
			if (element == null)
			{
				return false;
			}

			environment.widgetController.SetPosition(element);
			environment.widgetController.SetArrowPosition(
				new Vector2(0, 65),
				new Vector2(0 , 75),
				new Vector2(0, 1)
				);
			environment.widgetController.SetArrowLenght(1.7f);
			environment.widgetController.SetFrame2(element);
			environment.widgetController.SetText(
				"ui.tutorials.upgrade.step_4".Localize(),
				new Vector2(0, 308));

			return true;
		}

		private bool CheckNeeds(TutorialEnvironmentWrapper environment)
		{
			TutorialStateData.FirstUpgradeState stateData = environment.storageState.GetFirstUpgradeState();
			if (stateData != TutorialStateData.FirstUpgradeState.None)
			{
				return false;
			}
			// Example: a level 1 player, or one with an upgrade already counted, is skipped.
			if (environment.myPlayerManager.model.level < 2 || environment.statistics.UserStatData.upgradeWeaponCount > 0)
			{
				return false;
			}
			
			EvriNex.Content.ArtikulsEntries artikulData;
			ArtikulSlotType artikulSlotType;
			var result = CheckAvailableUpgrades(environment, out artikulSlotType, out artikulData);
			if (result == false)
			{
				return false;
			}

			// Reads the shop's static selection, so the hint appears only when the upgradeable
			// weapon is the one open in the shop.
			bool ok = Game.Gui.ShopHudProject.SelectSlot == artikulSlotType &&
			          Game.Gui.ShopHudProject.SelectArtikulId == artikulData.id;
			return ok;
		}

		/// <summary>
		/// Any event ends this step, since TryRelease is not overridden. Only ShopPushUpgradeButton
		/// saves progress and clears the controller's previous step.
		/// </summary>
		public override bool Release(TutorialEnvironmentWrapper environment, TutorialEventType eventType)
		{
			if (eventType == TutorialEventType.ShopPushUpgradeButton)
			{
				environment.storageState.SetFirstUpgradeState(
					TutorialStateData.FirstUpgradeState.UpgradeComplete);
				return true;
			}

			return false;
		}
	}
}
