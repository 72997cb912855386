/*
 * Shows an audio settings window with effects and music sliders, and keeps the sound manager and
 * saved user settings in step with them. The constructor applies the stored volumes first, then
 * wires ChangeSlider and builds the sliders. Each slider move writes the setting, reapplies both
 * volumes and saves.
 */
using EvriNex.Infrastructure;
using EvriNex.Sounds;

namespace Game.Gui
{
    public class AudioSettingsInGameMenuProject : InGameMenuBaseProject
    {
        private SoundManager soundManager_;


        public AudioSettingsInGameMenuProject()
        {
            // TryGet leaves soundManager_ null when no sound manager exists, so UpdateVolume
            // checks for it.
            SingletonManager.TryGet(out soundManager_);

            UpdateVolume();

            MenuWindow.ChangeSlider += ChangeSlider;
            MenuWindow.AddTitle("UI_InGameMenu_Audio");
            MenuWindow.AddSlider("UI_InGameMenu_EffectsVolume", InGameMenuItemCodeProject.SoundVolume, 0f, 100f, false, false, 200);
            MenuWindow.AddSlider("UI_InGameMenu_MusicVolume", InGameMenuItemCodeProject.MusicVolume, 0f, 100f, false, false, 200);
            MenuWindow.RefreshTitles();
            MenuWindow.SetContentWithBackground();
        }

        private void UpdateVolume()
        {
            if (soundManager_ != null)
            {
                // Settings hold whole percents from 0 to 100 and the manager takes 0 to 1, so 75
                // becomes 0.75.
                soundManager_.effectsVolume = userSettings.soundVolume / 100f;
                soundManager_.musicVolume = userSettings.musicVolume / 100f;
                soundManager_.UpdateVolume();
            }
        }

        private void ChangeSlider(InGameSliderItemProject sliderItem)
        {
            switch (sliderItem.code)
            {
                case InGameMenuItemCodeProject.SoundVolume:
                    // The cast truncates, so a slider value of 42.9 is stored as 42.
                    userSettings.soundVolume = (int)sliderItem.CurrentSliderValue;
                    UpdateVolume();
                    PersistanceManager.Save(userSettings);

                    break;
                case InGameMenuItemCodeProject.MusicVolume:
                    userSettings.musicVolume = (int)sliderItem.CurrentSliderValue;
                    UpdateVolume();
                    PersistanceManager.Save(userSettings);

                    break;
            }
        }
    }
}
