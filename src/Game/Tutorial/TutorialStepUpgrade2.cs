/*
 * Shows the third upgrade hint. It asks CheckAvailableUpgrades which artikul slot type has an
 * upgrade available, then looks that type up in ArtikulSlotsInformation to get both the inventory
 * element to highlight and the localization key to show. The slot type passes from CheckNeeds into
 * Process through an out parameter, and the checks are otherwise the same as in the other upgrade
 * steps.
 */
using SolleTo.Utils;
using EvriNex.Content;
using Game.Gui;
using UnityEngine;

namespace Game.Tutorial
{
    public sealed class TutorialStepUpgrade2 : TutorialStep
    {
        public TutorialStepUpgrade2() : base()
        {

        }

        public override bool Process(TutorialEnvironmentWrapper environment)
        {
            // NONE is only a starting value; CheckNeeds overwrites it through the out parameter.
            ArtikulSlotType artikulSlotType = ArtikulSlotType.NONE;
            if (!CheckNeeds(environment, out artikulSlotType))
            {
                return false;
            }

            UIWidget inventoryUIWidget = null;
            string message = string.Empty;
            // The slot type is cast to int because the lookup is keyed by int. A type with no
            // record returns false before any controller call.
            if (ArtikulSlotsInformation.TryGetValue((int)artikulSlotType, out ArtikulSlotRecord record))
            {
                inventoryUIWidget = environment.inventoryUIWidgetExtractor.GetElement(record.UIElementIndex);
                // adviceMessage holds a localization key, which is passed to Localize below rather
                // than shown as it is.
                message = record.adviceMessage;
            }
            else
            {
                return false;
            }

            environment.widgetController.SetPosition(inventoryUIWidget);
            environment.widgetController.SetArrowPosition(new Vector2(123f, 0f), new Vector2(133f, 0f), new Vector2(1f, 0f));
            environment.widgetController.SetArrowLenght(1.7f);
            environment.widgetController.SetFrame2(inventoryUIWidget);
            environment.widgetController.SetText(UtilsLocalization.Localize(message), new Vector2(521f, 0f));

            return true;
        }

        private bool CheckNeeds(TutorialEnvironmentWrapper environment, out ArtikulSlotType articulSlotType)
        {
            TutorialStateData.FirstUpgradeState stateType = environment.storageState.GetFirstUpgradeState();
            // An out parameter must be assigned on every path, so it is set to NONE before the
            // early returns.
            articulSlotType = ArtikulSlotType.NONE;
            ArtikulsEntries articuloEntry = null;

            if (stateType != TutorialStateData.FirstUpgradeState.None)
            {
                return false;
            }
            if (environment.myPlayerManager.model.level < 2 ||
                environment.statistics.UserStatData.upgradeWeaponCount > 0)
            {
                return false;
            }
            // Only the slot type found here is passed back to Process.
            if (CheckAvailableUpgrades(environment, out articulSlotType, out articuloEntry)) return true;
            return false;
        }
    }
}
