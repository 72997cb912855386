/*
 * Shows the fourth upgrade hint on the shop screen, highlighting shop element 0 once the shop's
 * current selection matches the upgrade that CheckAvailableUpgrades found. The match is read from
 * ShopHudProject's static selected slot and item. The step therefore turns on only after the
 * player has picked the right slot and a non-skin item with the same artikul id.
 */
using SolleTo.Utils;
using EvriNex.Content;
using Game.Gui;
using UnityEngine;

namespace Game.Tutorial
{
    public sealed class TutorialStepUpgrade3 : TutorialStep
    {
        public TutorialStepUpgrade3() : base()
        {

        }

        public override bool Process(TutorialEnvironmentWrapper environment)
        {
            if (!CheckNeeds(environment))
            {
                return false;
            }

            UIWidget shopHUDWidget = environment.shopUIWidgetExtractor.GetElement(0);

            if (shopHUDWidget == null)
            {
                return false;
            }

            environment.widgetController.SetPosition(shopHUDWidget);
            environment.widgetController.SetArrowPosition(new Vector2(0f, 65f), new Vector2(0f, 75f), new Vector2(0f, 1f));
            environment.widgetController.SetArrowLenght(1.7f);
            environment.widgetController.SetFrame2(shopHUDWidget);
            environment.widgetController.SetText(UtilsLocalization.Localize("ui.tutorials.upgrade.step_3"), new Vector2(0, 308));

            return true;
        }

        private bool CheckNeeds(TutorialEnvironmentWrapper environment)
        {
            TutorialStateData.FirstUpgradeState stateType = environment.storageState.GetFirstUpgradeState();
            if (stateType != TutorialStateData.FirstUpgradeState.None)
            {
                return false;
            }
            if (environment.myPlayerManager.model.level < 2 ||
                environment.statistics.UserStatData.upgradeWeaponCount > 0)
            {
                return false;
            }
            ArtikulsEntries articulo = null;
            ArtikulSlotType articulSlotType = ArtikulSlotType.NONE;
            bool isAvailable = CheckAvailableUpgrades(environment, out articulSlotType, out articulo);
            // Both the availability flag and the returned entry are needed, because the entry's id
            // is compared with the shop item below.
            if (articulo == null || !isAvailable)
            {
                return false;
            }
            // With no selection in the shop there is nothing to compare, so the hint stays hidden.
            ShopItemData shopItemData = ShopHudProject.SelectShopItemData;
            if (shopItemData == null)
            {
                return false;
            }
            // Three things must hold: the selected slot equals the slot type found, the item is
            // not a skin, and its artikulId equals the entry id. For example, a skin of the right
            // weapon still yields false.
            bool IsArtikulSame = ShopHudProject.SelectSlot == articulSlotType && (shopItemData != null) && !shopItemData.isSkin && shopItemData.shopData.artikulId == articulo.id;

            return IsArtikulSame;
        }
    }
}
