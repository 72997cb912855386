/*
 * Shows a controls window with a touch sensitivity slider and pushes the saved touch settings into
 * the mobile input. On mobile builds the constructor copies both stored values first. After that,
 * each handled slider change stores the value, applies it to the mobile input when one is present,
 * and saves the settings.
 */
using SolleTo.Infrastructure;
using EvriNex.Content;

namespace Game.Gui
{
    public class ControlsSettingsInGameMenuProject : InGameMenuBaseProject
    {
        private InputManager inputManager_;

        public ControlsSettingsInGameMenuProject()
        {
            SingletonManager.Get(out inputManager_);

            // Only mobile builds apply the stored touch values at construction; other builds leave
            // the input untouched here.
            if (CompileConstants.MOBILE)
            {
                inputManager_.MobileInput.touchSensitivity = userSettings.touchSensitivity;
                inputManager_.MobileInput.touchAcceleration = userSettings.touchAcceleration;
            }

            MenuWindow.AddTitle("UI_InGameMenu_Controls");
            // The slider spans 0 to 1, and its value is stored as a float without rounding, unlike
            // the integer volume settings.
            MenuWindow.AddSlider(Localisations.Get("UI_InGameMenu_Touch_Sensitivity"), InGameMenuItemCodeProject.TouchSensitivity, 0, 1, true, false, 400);
            MenuWindow.ChangeSlider += ChangeSlider;
            MenuWindow.RefreshTitles();
            MenuWindow.SetContentWithBackground();
        }

        private void ChangeSlider(InGameSliderItemProject sliderItem)
        {
            switch (sliderItem.code)
            {
                case InGameMenuItemCodeProject.TouchSensitivity:
                    userSettings.touchSensitivity = sliderItem.CurrentSliderValue;
                    // The input manager is fetched again on every change rather than reusing the
                    // instance cached by the constructor.
                    SingletonManager.Get(out inputManager_);

                    // MobileInput is only written when present, so the setting is still saved
                    // without it.
                    if (inputManager_.MobileInput != null)
                    {
                        inputManager_.MobileInput.touchSensitivity = userSettings.touchSensitivity;
                    }
       
                    PersistanceManager.Save(userSettings);

                    break;
                
                case InGameMenuItemCodeProject.TouchAcceleration:
                    userSettings.touchAcceleration = sliderItem.CurrentSliderValue;
                    SingletonManager.Get(out inputManager_);

                    if (inputManager_.MobileInput != null)
                    {
                        inputManager_.MobileInput.touchAcceleration = userSettings.touchAcceleration;
                    }
       
                    PersistanceManager.Save(userSettings);

                    break;
            }
        }
    }
}
