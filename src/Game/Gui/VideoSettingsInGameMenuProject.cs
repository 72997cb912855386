/*
 * Adds a field-of-view slider from 40 to 90 to the in-game menu and, outside mobile builds, a
 * full-screen toggle whose title shows its state. Each handler checks the item code, so events
 * from other items pass through unchanged. A slider change stores the value in user settings,
 * applies it to the player camera when one exists, and saves the settings.
 */
using SolleTo.Infrastructure;
using UnityEngine;

namespace Game.Gui
{
    /// <summary>
    /// Field of view slider, kept in the user settings and applied to the player camera, and on
    /// desktop builds a full screen toggle.
    /// </summary>
    public class VideoSettingsInGameMenuProject : InGameMenuBaseProject
    {
        private const float MinFieldOfView = 40f;
        private const float MaxFieldOfView = 90f;

        private CameraManager cameraManager_;

        public VideoSettingsInGameMenuProject()
        {
            // When no camera manager exists, cameraManager_ stays null and ChangeSlider still
            // stores and saves the value.
            SingletonManager.TryGet(out cameraManager_);

            MenuWindow.AddTitle("UI_InGameMenu_Video");
            MenuWindow.AddSlider("UI_InGameMenu_FOV", InGameMenuItemCodeProject.FOV, MinFieldOfView, MaxFieldOfView, false, false, 400);
            MenuWindow.ChangeSlider += ChangeSlider;
            // RefreshTitle and ExecuteCode are subscribed only together with the toggle, so mobile
            // builds have neither.
            if (!CompileConstants.MOBILE)
            {
                MenuWindow.AddButton("UI_InGameMenu_FullScreen", InGameMenuItemTypeProject.Toggle, InGameMenuItemCodeProject.FullScreen);
                MenuWindow.RefreshTitle += RefreshTitle;
                MenuWindow.ExecuteCode += ExecuteCode;
            }
            // Titles are refreshed after all items are added, so the toggle starts with its On or
            // Off text.
            MenuWindow.RefreshTitles();
            MenuWindow.SetContentWithBackground();
        }

        private void ChangeSlider(InGameSliderItemProject sliderItem)
        {
            if (sliderItem.code != InGameMenuItemCodeProject.FOV)
            {
                return;
            }
            userSettings.fieldOfView = sliderItem.CurrentSliderValue;
            if (cameraManager_ != null && cameraManager_.PlayerCamera != null)
            {
                cameraManager_.PlayerCamera.fieldOfView = userSettings.fieldOfView;
            }
            PersistanceManager.Save(userSettings);
        }

        private void ExecuteCode(InGameMenuItemProject item)
        {
            if (item.code == InGameMenuItemCodeProject.FullScreen)
            {
                Screen.fullScreen = !Screen.fullScreen;
            }
        }

        private void RefreshTitle(InGameMenuItemProject item)
        {
            if (item.code == InGameMenuItemCodeProject.FullScreen)
            {
                // The title reflects the full-screen state read at the time of each refresh.
                item.titleValue = Localisations.Get(Screen.fullScreen ? "UI_InGameMenu_On" : "UI_InGameMenu_Off");
            }
        }
    }
}
