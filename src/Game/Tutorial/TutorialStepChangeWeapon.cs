/*
 * Points the player at the weapon-selection element of the battle UI. Process shows the hint only
 * if the step is not yet complete, the player is not looking at an enemy, and battle UI element 2
 * exists and is active. It then lays out the tutorial frame, arrow and localized text over that
 * element. TryRelease decides from the event type whether the step ends.
 */
using UnityEngine;
using SolleTo.Utils;
using EvriNex.Gui;

using EvriNex.Player;

namespace Game.Tutorial
{
    public class TutorialStepChangeWeapon : TutorialStep
    {
        public TutorialStepChangeWeapon()
        {
        }

        /// <summary>
        /// Returning false means nothing was shown on this call, while true means the pointer and
        /// text were laid out over the widget.
        /// </summary>
        public override bool Process(TutorialEnvironmentWrapper environment)
        {
            if (!CheckNeeds(environment))
                return false;

            var widget = environment.battleUIWidgetExtractor.GetElement(2);
            if (widget == null || !widget.gameObject.activeSelf)
                return false;

            TutorialWidgetController widgetController = environment.widgetController;
            widgetController.SetPosition(widget);
            environment.widgetController.SetArrowPosition(-85f, -110f, 270f);
            environment.widgetController.SetArrowLenght(1f);
            environment.widgetController.PointFrame(widget);
            environment.widgetController.SetFontSize(28);
            environment.widgetController.SetText(UtilsLocalization.Localize("ui.tutor.select_weapon"), new Vector2(-155f, 150f));

            return true;
        }

        private bool CheckNeeds(TutorialEnvironmentWrapper environment)
        {
            if (environment.storageState.IsCompleteShowChangeWeapon)
                return false;

            CombatInteraction combatInteraction;
            // If no CombatInteraction is registered, TryGet fails and the step can still show.
            if (SingletonManager.TryGet(out combatInteraction) && combatInteraction.LookingAt == LookingAt.Enemy)
                return false;

            return true;
        }

        public override bool TryRelease(TutorialEnvironmentWrapper environment, TutorialEventType eventType)
        {
            // && binds tighter than ||, so the result is true for every event except
            // BattlePlayerTargetNotEnemy and BattlePlayerTargetEnemy, which give false and keep
            // the step active.
            return eventType != TutorialEventType.BattlePlayerTargetNotEnemy &&
                eventType != TutorialEventType.BattlePlayerTargetEnemy ||
                eventType == TutorialEventType.BattlePlayerHoldWeaponButton;
        }
    }
}
