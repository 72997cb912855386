/*
 * Builds the controls page of the in-game menu with a touch sensitivity slider, and keeps the
 * mobile input's touch values in step with the stored user settings. On mobile builds the saved
 * sensitivity and acceleration are copied to the input when the page is built. Each slider change
 * stores the raw float, applies it to the input and saves the settings.
 */
using SolleTo.Infrastructure;
using UnityEngine;

namespace EvriNex.Gui
{
    public class ControlsSettingsInGameMenu : InGameMenuBase
    {
        private InputManager inputManager_;

        public ControlsSettingsInGameMenu() : base()
        {
            SingletonManager.Get(out inputManager_);

            if (CompileConstants.MOBILE)
            {
                // On other builds these values reach the input only through slider changes.
                inputManager_.MobileInput.touchSensitivity = userSettings.touchSensitivity;
                inputManager_.MobileInput.touchAcceleration = userSettings.touchAcceleration;
            }

            MenuWindow.AddTitle("UI_InGameMenu_Controls");
            MenuWindow.AddSlider(Localisations.Get("UI_InGameMenu_Touch_Sensitivity"), InGameMenuItemCode.TouchSensitivity, 0.4f, 0.05f, true, false, 400);
            MenuWindow.ChangeSlider += ChangeSlider;

            MenuWindow.RefreshTitles();
            MenuWindow.SetContentWithBackground();
        }

        private void ChangeSlider(InGameSliderItem sliderItem)
        {
            switch (sliderItem.code)
            {
                case InGameMenuItemCode.TouchSensitivity:
                    // Stored as the slider's float with no scaling, unlike the audio volumes.
                    userSettings.touchSensitivity = sliderItem.CurrentSliderValue;
                    // The input manager is fetched again on each change instead of relying on the
                    // one cached by the constructor.
                    SingletonManager.Get(out inputManager_);
                    inputManager_.MobileInput.touchSensitivity = userSettings.touchSensitivity;
                    PersistanceManager.Save(userSettings);
                    break;
                case InGameMenuItemCode.TouchAcceleration:
                    userSettings.touchAcceleration = sliderItem.CurrentSliderValue;
                    SingletonManager.Get(out inputManager_);
                    inputManager_.MobileInput.touchAcceleration = userSettings.touchAcceleration;
                    PersistanceManager.Save(userSettings);
                    break;
            }

        }
    }
}
