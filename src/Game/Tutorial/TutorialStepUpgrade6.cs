/*
 * Points at the inventory's exit button after the first upgrade, using the same level and stage
 * checks as step 5. The base Release lets any event end it and clears the previous step.
 */
using SolleTo.Utils;
using UnityEngine;

namespace Game.Tutorial
{	
	public sealed class TutorialStepUpgrade6 : TutorialStep
	{
		public TutorialStepUpgrade6()
		{
		}

		public override bool Process(TutorialEnvironmentWrapper environment)
		{
			if (CheckNeeds(environment) == false)
			{
				return false;
			}
			
			// Null when the inventory HUD or its back button is missing. The step then declines,
			// and the next step in the list is tried.
			var element = environment.inventoryUIWidgetExtractor.GetElement(
				TutorialInventoryUIElementsExtractor.ExitButton
			);
			if (element == null)
			{
				return false;
			}
			
			environment.widgetController.SetPosition(element);
			environment.widgetController.SetArrowPosition(
				new Vector2(93, 0),
				new Vector2(93 + 10, 0),
				new Vector2(1, 0)
			);
			environment.widgetController.SetArrowLenght(1.7f);
			environment.widgetController.SetFrame2(element);
			environment.widgetController.SetText(
				"ui.tutorials.upgrade.step_6".Localize(),
				new Vector2(511, 15));

			return true;
		}

		private bool CheckNeeds(TutorialEnvironmentWrapper environment)
		{
			if (environment.myPlayerManager.model.level < 2)
			{
				return false;
			}

			TutorialStateData.FirstUpgradeState stateData = environment.storageState.GetFirstUpgradeState();
			if (stateData != TutorialStateData.FirstUpgradeState.UpgradeComplete)
			{
				return false;
			}
			
			return true;
		}
	}
}
