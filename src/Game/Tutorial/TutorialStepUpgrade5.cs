/*
 * Points at the shop's exit button once the first upgrade is done, for a player at level 2 or
 * above. It is listed for both shop events. The base Release ends it on any event and clears the
 * previous step.
 */
using SolleTo.Utils;
using UnityEngine;

namespace Game.Tutorial
{	
	public sealed class TutorialStepUpgrade5 : TutorialStep
	{
		public TutorialStepUpgrade5()
		{
		}

		public override bool Process(TutorialEnvironmentWrapper environment)
		{
			if (CheckNeeds(environment) == false) return false;

			var element = environment.shopUIWidgetExtractor.GetElement(
				TutorialShopUIElementsExtractor.ExitButton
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
				"ui.tutorials.upgrade.step_5".Localize(),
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
			// The stage must be exactly UpgradeComplete. Once TutorialStepUpgrade7 saves
			// TutorialComplete, this step no longer shows.
			if (stateData != TutorialStateData.FirstUpgradeState.UpgradeComplete)
			{
				return false;
			}
			
			return true;
		}
	}
}
