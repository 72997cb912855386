/*
 * Builds the settings menu with Audio and Controls buttons and a version line, and opens submenus
 * whose windows are created up front. ExecuteCode toggles a submenu window through the
 * WindowsManager, and RefreshTitle fills in the language label. ChangeLanguage saves a new
 * language, then offers a restart that raises RestartGame. Both handlers are attached before
 * RefreshTitles, so the first refresh already uses them.
 */
using System;
using EvriNex.Gui;
using EvriNex.Managers;
using EvriNex.Splashes;

namespace Game.Gui
{
    public class MainSettingsInGameMenuProject : InGameMenuBaseProject
    {
        public event EventHandler<EventArgs> RestartGame;

        private VideoSettingsInGameMenuProject videoSettingsInGameMenu_;
        private AudioSettingsInGameMenuProject audioSettingsInGameMenu_;
        private ControlsSettingsInGameMenuProject controlsSettingsInGameMenu_;
        private WindowsManager windowsManager_;

        public MainSettingsInGameMenuProject()
        {
            SingletonManager.Get(out windowsManager_);

            videoSettingsInGameMenu_ = new VideoSettingsInGameMenuProject();
            audioSettingsInGameMenu_ = new AudioSettingsInGameMenuProject();
            controlsSettingsInGameMenu_ = new ControlsSettingsInGameMenuProject();

            MenuWindow.AddTitle("UI_MainMenu_Settings");
            MenuWindow.AddButton("UI_InGameMenu_Audio", InGameMenuItemTypeProject.Action, InGameMenuItemCodeProject.AudioSettings);
            MenuWindow.AddButton("UI_InGameMenu_Controls", InGameMenuItemTypeProject.Action, InGameMenuItemCodeProject.ControlsSettings);


            // Dots are stripped from the build version, so a release version of 1.2 and a version
            // of 3.4.5 give "v1.2 (345)".
            var songsVersion = $"v{DataStorage.releaseVersion} ({DataStorage.version.Replace(".", string.Empty)})";
            MenuWindow.AddTitle(songsVersion);

            MenuWindow.RefreshTitle += RefreshTitle;
            MenuWindow.ExecuteCode += ExecuteCode;
            
            MenuWindow.RefreshTitles();
            MenuWindow.SetContentWithBackground();
        }

        internal void ChangeLanguage()
        {
            // Any value other than "ru" becomes "ru", and "ru" becomes "en", so only these two
            // languages are cycled.
            userSettings.lang = userSettings.lang == "ru" ? "en" : "ru";
            PersistanceManager.Save(userSettings);

            var dialogueManager = SingletonManager.Get<DialogWindowManager>();
            // Restart is passed as the confirm callback. The new language is already saved whether
            // or not the player confirms.
            dialogueManager.ShowDialogue(Localisations.Get("UI_InGameMenu_ApplyChangersAndRestart"), Restart, null, "ok", "cancel");
        }

        private void Restart()
        {
            // Nothing happens if no listener has subscribed to RestartGame.
            if (RestartGame != null)
            {
                RestartGame(this, new EventArgs());
            }
        }

        /// <summary>
        /// Codes not listed here are ignored.
        /// </summary>
        private void ExecuteCode(InGameMenuItemProject item)
        {
            switch (item.code)
            {
                case InGameMenuItemCodeProject.Language:
                    ChangeLanguage();
                    break;
                case InGameMenuItemCodeProject.VideoSettings:
                    windowsManager_.ToggleWindow(videoSettingsInGameMenu_.MenuWindow);
                    break;
                case InGameMenuItemCodeProject.AudioSettings:
                    windowsManager_.ToggleWindow(audioSettingsInGameMenu_.MenuWindow);
                    break;
                case InGameMenuItemCodeProject.ControlsSettings:
                    windowsManager_.ToggleWindow(controlsSettingsInGameMenu_.MenuWindow);
                    break;
                
            }
        }

        private void RefreshTitle(InGameMenuItemProject item)
        {
            switch (item.code)
            {
                case InGameMenuItemCodeProject.Language:
                    // Shows the current language code after the title, for example "Language: en".
                    item.Text.text = $"{item.title}: {userSettings.lang}";
                    break;
            }
        }
    }
}
