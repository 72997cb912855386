/*
 * Builds the audio page of the in-game menu, with one slider for effects volume and one for music
 * volume, both tied to the stored user settings. A slider change writes the new whole-number
 * volume into the settings, pushes it to the sound manager as a fraction and saves the settings
 * straight away.
 */
using SolleTo.Infrastructure;
using EvriNex.Sounds;
using UnityEngine;

namespace EvriNex.Gui
{
    public class AudioSettingsInGameMenu : InGameMenuBase
    {
        private SoundManager soundManager_;

        public AudioSettingsInGameMenu()
        {
            // TryGet may leave the field null, and UpdateVolume checks for that, so the page still
            // builds when no sound manager is registered.
            SingletonManager.TryGet(out soundManager_);

            UpdateVolume();
            
            MenuWindow.ChangeSlider += ChangeSlider;

            MenuWindow.AddTitle("UI_InGameMenu_Audio");

            MenuWindow.AddSlider("UI_InGameMenu_EffectsVolume", InGameMenuItemCode.SoundVolume, 0f, 100f, false, false, 200);
            MenuWindow.AddSlider("UI_InGameMenu_MusicVolume", InGameMenuItemCode.MusicVolume, 0f, 100f, false, false, 200);

            MenuWindow.RefreshTitles();
            MenuWindow.SetContentWithBackground();
        }

        private void UpdateVolume()
        {
            if (soundManager_ != null)
            {
                // Settings hold 0 to 100 but the sound manager takes a fraction, so a stored 75
                // becomes 0.75.
                soundManager_.effectsVolume = (float)userSettings.soundVolume / 100f;
                soundManager_.musicVolume = (float)userSettings.musicVolume / 100f;
                soundManager_.UpdateVolume();
            }
        }

        private void ChangeSlider(InGameSliderItem sliderItem)
        {
            switch (sliderItem.code)
            {
                case InGameMenuItemCode.SoundVolume:
                    // The cast truncates the slider's float, so 62.9 is stored as 62.
                    userSettings.soundVolume = (int)sliderItem.CurrentSliderValue;
                    UpdateVolume();
                    PersistanceManager.Save(userSettings);
                    break;
                case InGameMenuItemCode.MusicVolume:
                    userSettings.musicVolume = (int)sliderItem.CurrentSliderValue;
                    UpdateVolume();
                    PersistanceManager.Save(userSettings);
                    break;
            }
        }
    }
}
