/*
 * Shows a hint on the battle grenade button when the player targets an enemy, until the saved
 * count reaches its cap. Process first requires an active grenade button. It then requires a
 * visible battle HUD, an unlocked grenade slot with grenades left and a living player. While
 * shown, it keeps the low-health and out-of-ammo events from releasing it, so the aid and
 * change-weapon hints wait.
 */
using Game.Gui;
using UnityEngine;
using SolleTo.Utils;
using EvriNex;
using EvriNex.Gui;

namespace Game.Tutorial
{
    public class TutorialStepUseGrenade : TutorialStep
    {
        public TutorialStepUseGrenade()
        {
        }

        public override bool Process(TutorialEnvironmentWrapper environment)
        {
            var element = environment.battleUIWidgetExtractor.GetElement(
                TutorialBattleUIElementsExtractor.GrenadeButton
            );
            if (element == null || element.gameObject.activeSelf == false)
            {
                return false;
            }
            
            if (CheckNeeds(environment) == false) return false;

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
                "ui.tutorials.use_grenade.step_0".Localize(),
                new Vector2(-120, 245));
            return true;
        }

        private bool CheckNeeds(TutorialEnvironmentWrapper environment)
        {
            if (environment.storageState.IsCompleteShowUseGrenade)
            {
                return false;
            }

            var battleHudProject = (BattleHudProject)GuiModuleHolder.Get<IPlayerControlsHud>();
            if (battleHudProject.IsVisible == false)
            {
                return false;
            }
            
            BattleConsumeGrenadeSlot grenadeSlot = environment.battleUIWidgetExtractor
                .HUD.root.actionSlots.grenadeSlot as BattleConsumeGrenadeSlot;
            // Grenades left are the loaded ammo plus the reserve. Ammo 0 with reserve 0 skips the
            // hint, while ammo 1 with reserve 0 shows it.
            if (grenadeSlot == null || grenadeSlot.IsLock || grenadeSlot.slotData.ammo + grenadeSlot.slotData.allAmmo == 0)
            {
                return false;
            }

            if (environment.myPlayerManager.model.HealthCurrent <= 0)
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Other events release it, including BattlePlayerTargetNotEnemy. That event has no step
        /// list, so the controller then hides the widget.
        /// </summary>
        public override bool TryRelease(TutorialEnvironmentWrapper environment, TutorialEventType eventType)
        {
            if (eventType == TutorialEventType.BattlePlayerMinHealthAchieved ||
                eventType == TutorialEventType.BattlePlayerOutOfAllAmmo)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Only BattlePlayerUseGrenade counts a show and clears the previous step. With a cap of 1,
        /// that single use completes the hint.
        /// </summary>
        public override bool Release(TutorialEnvironmentWrapper environment, TutorialEventType eventType)
        {
            if (eventType == TutorialEventType.BattlePlayerUseGrenade)
            {
                environment.storageState.IncShowUseGrenade();
                return true;
            }
            return false;
        }
    }
}
