/*
 * Shows the first hint of the upgrade tutorial in the lobby, pointing at lobby element 0 with a
 * sideways arrow and localized text. It uses the same checks as the other upgrade steps: the
 * first-upgrade state must still be None, the player must be at least level 2 with no weapon
 * upgrades yet, and CheckAvailableUpgrades must report something that can be upgraded.
 */
using SolleTo.Utils;
using UnityEngine;

namespace Game.Tutorial
{
    public sealed class TutorialStepUpgrade0 : TutorialStep
    {
        public TutorialStepUpgrade0() : base()
        {

        }

        public override bool Process(TutorialEnvironmentWrapper environment)
        {
            if (!CheckNeeds(environment))
            {
                return false;
            }

            // Element 0 is fetched only after the checks pass. If it is missing, the step still
            // returns false without calling the controller.
            UIWidget lobbyUIWidget = environment.lobbyUIWidgetExtractor.GetElement(0);
            if (lobbyUIWidget == null)
            {
                return false;
            }

            environment.widgetController.SetPosition(lobbyUIWidget);
            environment.widgetController.SetArrowPosition(new Vector2(117f, 0f), new Vector2(137f, 0f), new Vector2(1f, 0f));
            environment.widgetController.SetArrowLenght(1.7f);
            environment.widgetController.SetFrame2(lobbyUIWidget);
            environment.widgetController.SetText(UtilsLocalization.Localize("ui.tutorials.upgrade.step_0"), new Vector2(522f, 0f));
            return true;
        }

        private bool CheckNeeds(TutorialEnvironmentWrapper environment)
        {
            TutorialStateData.FirstUpgradeState stateType = environment.storageState.GetFirstUpgradeState();
            if (stateType != TutorialStateData.FirstUpgradeState.None)
            {
                return false;
            }
            // The enter-battle step stops above level 1 and this one starts at level 2, so the two
            // hints never overlap on level.
            if (environment.myPlayerManager.model.level < 2 ||
                environment.statistics.UserStatData.upgradeWeaponCount > 0)
            {
                return false;
            }
            if (CheckAvailableUpgrades(environment)) return true;
            return false;
        }
    }
}
