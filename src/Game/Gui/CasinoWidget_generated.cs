/*
 * Finishes CasinoWidget with Dispose and the input handlers: a swipe or card click runs the same
 * start sound and spin as the fight button, while pressing and releasing a card turns the scroll's
 * interactivity on and off.
 */
using EvriNex.Gui;
using UnityEngine;

namespace Game.Gui
{
    public partial class CasinoWidget : GuiModlule
    {
        #region Public Methods

        public override void Dispose()
        {
            // Clears the icon loader's registered items and drops the swipe subscription added in
            // SetupFightButton.
            _catalogLoader.Items.Clear();
            _casinoHierarchy.loopScroll.OnUserSwipeDetected -= HandleUserSwipeDetected;
        }

        #endregion

        #region Private Methods

        private void HandleUserSwipeDetected()
        {
            OnFightButtonClickPre();
            FastScroll();
        }

        private void HandleClickOnCasinoItem()
        {
            OnFightButtonClickPre();
            FastScroll();
        }

        private void HandlePressCasinoItem()
        {
            _casinoHierarchy.loopScroll.SwitchInteractive(true);
        }

        private void HandleReleaseCasinoItem()
        {
            _casinoHierarchy.loopScroll.SwitchInteractive(false);
        }

        #endregion
    }
}
