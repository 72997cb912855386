/*
 * Builds the top-level in-game menu with a Settings button and, on builds that are neither editor
 * nor mobile, an Exit button. Item presses reach ExecuteCode, which either toggles the settings
 * window through the WindowsManager or asks for confirmation before ending the game. The settings
 * submenu, and with it its own submenus, is created in the constructor, so its window exists
 * before the first toggle.
 */
using System;
using System.Diagnostics;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using EvriNex.Managers;
using EvriNex.Skins;
using EvriNex.Splashes;

namespace Game.Gui
{
    public class CraftyGameMenuProject : InGameMenuBaseProject
    {
        public MainSettingsInGameMenuProject MainSettingsInGameMenu;

        protected WindowsManager windowsManager_;
        
        private SkinExporterWindow skinExporter_;

        public CraftyGameMenuProject()
        {
            SingletonManager.Get(out windowsManager_);
            
            // Created once here and reused, so each Settings press toggles the same window.
            MainSettingsInGameMenu = new MainSettingsInGameMenuProject();

            MenuWindow.AddTitle("UI_MainMenu");

            MenuWindow.AddButton("UI_MainMenu_Settings", InGameMenuItemTypeProject.Action, InGameMenuItemCodeProject.MainSettings);

            // Editor and mobile builds get no Exit button.
            if (!CompileConstants.EDITOR && !CompileConstants.MOBILE)
            {
                MenuWindow.AddButton("UI_InGameMenu_ExitGame", InGameMenuItemTypeProject.Action, InGameMenuItemCodeProject.Quit);
            }

            MenuWindow.RefreshTitles();
            MenuWindow.SetContentWithBackground();
            MenuWindow.ExecuteCode += ExecuteCode;
        }

        /// <summary>
        /// Virtual so derived menus can handle more codes; codes not listed here fall through with
        /// no effect.
        /// </summary>
        protected virtual void ExecuteCode(InGameMenuItemProject item)
        {
            switch (item.code)
            {
                case InGameMenuItemCodeProject.ToggleAdminUI:
                    ToggleAdminUI();
                    break;
                case InGameMenuItemCodeProject.SkinExporter:
                    OpenSkinExporter();
                    break;
                case InGameMenuItemCodeProject.MainSettings:
                    windowsManager_.ToggleWindow(MainSettingsInGameMenu.MenuWindow);
                    break;
                case InGameMenuItemCodeProject.Quit:
                    DialogWindowManager.AskFor("UI_QuitGameConfirm", QuitAction);
                    break;
            }
        }

        private void ToggleAdminUI()
        {
            SingletonManager.Get(out NguiManager nguiManager);
            if (nguiManager != null)
            {
                // Flips the enabled flag of the UI camera, so successive calls turn it off and
                // back on.
                nguiManager.UiRoot.UICamera.enabled = !nguiManager.UiRoot.UICamera.enabled;
            }
        }

        private void OpenSkinExporter()
        {
            SingletonManager.Get(out PlayerSkinsManager playerSkinsManager);
            playerSkinsManager.OpenSkinExporter();
        }

        private void QuitAction()
        {
            if (CompileConstants.MOBILE)
            {
                UnityEngine.Application.Quit();
            }
            else
            {
                // Kill ends the process at once, so Unity's normal quit sequence does not run.
                Process.GetCurrentProcess().Kill();
            }
        }
    }
}
