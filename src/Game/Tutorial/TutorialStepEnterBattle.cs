/*
 * Shows the enter-battle hint to a brand-new player. Process first runs CheckNeeds, then fetches
 * lobby element 1 and points the tutorial widget controller's arrow, frame and localized text at
 * it. Process returns false without touching the controller if the player fails the checks or the
 * lobby element is missing.
 */
using SolleTo.Utils;
using EvriNex.Player;
using UnityEngine;

namespace Game.Tutorial
{
    public sealed class TutorialStepEnterBattle : TutorialStep
    {
        public TutorialStepEnterBattle() : base()
        {

        }

        public override bool Process(TutorialEnvironmentWrapper environment)
        {
            if (!this.CheckNeeds(environment))
            {
                return false;

            }
            UIWidget lobbyUIWidget = environment.lobbyUIWidgetExtractor.GetElement(1);
            if (lobbyUIWidget == null)
            {
                return false;
            }

            environment.widgetController.SetPosition(lobbyUIWidget);
            environment.widgetController.SetArrowPosition(new Vector2(-100f, 60f), new Vector2(-100f, 80f), new Vector2(0f, 1f));
            environment.widgetController.SetArrowLenght(1.7f);
            environment.widgetController.SetFrame2(lobbyUIWidget);
            environment.widgetController.SetText(UtilsLocalization.Localize("ui.tutorials.enter_battle.step_0"), new Vector2(-121f, 317f));
            return true;
        }

        private bool CheckNeeds(TutorialEnvironmentWrapper environment)
        {
            // A level above 1 ends this step. If MyPlayerManager is not registered, the level
            // check is skipped and the statistics below decide alone.
            if (SingletonManager.TryGet<MyPlayerManager>(out MyPlayerManager playerManager) && playerManager.model.level > 1)
            {
                return false;
            }
            // Without loaded statistics the step cannot tell whether a fight happened, so the hint
            // stays hidden.
            if (environment.statistics.UserStatData == null)
            {
                return false;
            }
            // Any finished fight, won or lost, means the player has already entered battle; for
            // example, 0 wins and 1 loss returns false.
            if (environment.statistics.UserStatData.fightWinCount > 0 || environment.statistics.UserStatData.fightLoseCount > 0)
            {
                return false;
            }
            return true;
        }
    }
}
