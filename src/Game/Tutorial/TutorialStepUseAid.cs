/*
 * Shows a hint on the battle aid kit button, counting each use so the hint stops after a set
 * number. It needs the saved count below its cap, a visible battle HUD, an unlocked aid slot, a
 * living player and an active button widget. While shown, it holds off targeting events, so the
 * grenade hint cannot replace it.
 */
using SolleTo.Utils;
using DG.Tweening;
using Game.Gui;
using UnityEngine;

namespace Game.Tutorial
{
	public class TutorialStepUseAid : TutorialStep
	{
		public TutorialStepUseAid()
		{
		}
		
		public override bool Process(TutorialEnvironmentWrapper environment)
		{
			if (CheckNeeds(environment) == false) return false;

			var element = environment.battleUIWidgetExtractor.GetElement(
				TutorialBattleUIElementsExtractor.AidKitButton
			);
			if (element == null || element.gameObject.activeSelf == false)
			{
				return false;
			}

			environment.widgetController.SetPosition(element);
			environment.widgetController.SetArrowPosition(
				new Vector2(0, 100),
				new Vector2(0, 100 + 10),
				new Vector2(0, 1));
			environment.widgetController.SetArrowLenght(1f);
			environment.widgetController.SetCustomBorder("capture_white", 
				"FFF133FF".HexToColor(),
				UIBasicSprite.Type.Simple, 203, 203, new Vector3(2f, 3f, 0));
			environment.widgetController.SetFontSize(28);
			environment.widgetController.SetText(
				"ui.tutorials.use_aid.step_0".Localize(),
				new Vector2(0, 255));
			return true;
		}

		private bool CheckNeeds(TutorialEnvironmentWrapper environment)
		{
			if (environment.storageState.IsCompleteShowUseAid())
			{
				return false;
			}

			var battleHudProject = (BattleHudProject)EvriNex.GuiModuleHolder.Get<EvriNex.Gui.IPlayerControlsHud>();
			if (battleHudProject.IsVisible == false)
			{
				return false;
			}

			BattleConsumeAidKitSlot aidSlot = environment.battleUIWidgetExtractor
				.HUD.root.actionSlots.aidSlot as BattleConsumeAidKitSlot;
			if (aidSlot == null || aidSlot.IsLock)
			{
				return false;
			}

			// A HealthCurrent of 0 or below skips the hint.
			if (environment.myPlayerManager.model.HealthCurrent <= 0)
			{
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Returning false makes the controller drop the event and keep this hint.
		/// </summary>
		public override bool TryRelease(TutorialEnvironmentWrapper environment, TutorialEventType eventType)
		{
			if (eventType == TutorialEventType.BattlePlayerTargetEnemy 
			    || eventType == TutorialEventType.BattlePlayerTargetNotEnemy)
			{
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Only using the aid counts a show. Other released events leave the count and the
		/// controller's previous step unchanged.
		/// </summary>
		public override bool Release(TutorialEnvironmentWrapper environment, TutorialEventType eventType)
		{
			if (eventType == TutorialEventType.BattlePlayerUseAidConsumable)
			{
				environment.storageState.IncShowUseAid();
				return true;
			}
			return false;
		}
	}
}
