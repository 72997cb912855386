using System;
using SolleTo.Utils;
using Extensions;

namespace Game.Gui
{
    /// <summary>
    /// The final window's buttons: each may show an ad first, then tells its listeners. A click
    /// while an earlier one is handled is dropped until the buttons are set up again.
    /// </summary>
    public sealed partial class UIFinalBattleWindow
    {
        private void OnCloseTriggerClick()
        {
            OnButtonClick(ButtonId.home_button, OnHomeButtonClickHandler);
        }

        private void OnNextButtonClick()
        {
            OnButtonClick(ButtonId.next_button, OnNextBattleButtonClickHandler);
        }

        private void OnContinueButtonClick()
        {
            OnButtonClick(ButtonId.continue_button, OnContinueBattleButtonClickHandler);
        }

        private void OnButtonClick(ButtonId buttonId, Action handler)
        {
            if (_blockerDrochevaAgain)
            {
                return;
            }
            ShowAdIfNeed(buttonId, () => handler.SafeInvoke());
        }
    }
}
