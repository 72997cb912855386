/*
 * Shows the second upgrade hint on the inventory screen, highlighting inventory element 0, which
 * carries a KitSlot, until that slot is selected. The checks match the lobby upgrade step plus
 * kitSlot.Selected. Once the player picks the slot, this step returns false and the next step can
 * take over.
 */
using SolleTo.Utils;
using Game.Gui;
using UnityEngine;

namespace Game.Tutorial
{
    public sealed class TutorialStepUpgrade1 : TutorialStep
    {
        public TutorialStepUpgrade1() : base()
        {
        }

        public override bool Process(TutorialEnvironmentWrapper environment)
        {
            UIWidget inventoryUIWidget = environment.inventoryUIWidgetExtractor.GetElement(0);
            if (inventoryUIWidget == null)
            {
                return false;
            }
            // The KitSlot is read before CheckNeeds because its Selected flag is one of the
            // checks.
            KitSlot kitSlot = inventoryUIWidget.GetComponent<KitSlot>();
            if (!CheckNeeds(environment, kitSlot))
            {
                return false;
            }

            environment.widgetController.SetPosition(inventoryUIWidget);
            // This overload takes plain numbers instead of the Vector2 positions used by the
            // sibling steps, and no arrow length is set here.
            environment.widgetController.SetArrowPosition(100f, 150f, 0);

            environment.widgetController.SetFrame2(inventoryUIWidget);
            environment.widgetController.SetText(UtilsLocalization.Localize("ui.tutorials.upgrade.step_1"), 250, 0);

            return true;
        }

        private bool CheckNeeds(TutorialEnvironmentWrapper environment, KitSlot kitSlot)
        {
            TutorialStateData.FirstUpgradeState stateType = environment.storageState.GetFirstUpgradeState();
            if (stateType != TutorialStateData.FirstUpgradeState.None)
            {
                return false;
            }
            // Any one condition hides the hint: a level under 2, a weapon already upgraded, or the
            // slot already selected.
            if (environment.myPlayerManager.model.level < 2 ||
                environment.statistics.UserStatData.upgradeWeaponCount > 0 || kitSlot.Selected)
            {
                return false;
            }
            if (CheckAvailableUpgrades(environment)) return true;
            return false;
        }
    }
}
