/*
 * Points at the lobby's fight button as the last stage of the first-upgrade tutorial. It needs
 * level 2 or higher and the UpgradeComplete stage. Pressing the fight button saves
 * TutorialComplete, after which none of steps 4 to 7 passes its checks again.
 */
using SolleTo.Utils;
using UnityEngine;

namespace Game.Tutorial
{	
	public sealed class TutorialStepUpgrade7 : TutorialStep
	{
		public TutorialStepUpgrade7()
		{
		}

		public override bool Process(TutorialEnvironmentWrapper environment)
		{
			if (CheckNeeds(environment) == false) return false;

			var element = environment.lobbyUIWidgetExtractor.GetElement(
				TutorialLobbyUIElementsExtractor.FightButton
			);
			if (element == null)
			{
				return false;
			}

			environment.widgetController.SetPosition(element);
			environment.widgetController.SetArrowPosition(
				new Vector2(-100, 60),
				new Vector2(-100 , 80),
				new Vector2(0, 1)
				);
			environment.widgetController.SetArrowLenght(1.8f);
			environment.widgetController.SetFrame2(element);
			environment.widgetController.SetText(
				"ui.tutorials.upgrade.step_7".Localize(),
				new Vector2(-121, 298));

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

		/// <summary>
		/// Other events still end the step through the base TryRelease, but they return false. The
		/// stage therefore stays UpgradeComplete, and the hint can come back on the next lobby
		/// entry.
		/// </summary>
		public override bool Release(TutorialEnvironmentWrapper environment, TutorialEventType eventType)
		{
			if (eventType == TutorialEventType.LobbyPushFightButton)
			{
				environment.storageState.SetFirstUpgradeState(
					TutorialStateData.FirstUpgradeState.TutorialComplete);
				return true;
			}

			return false;
		}
	}
}
