/*
 * Builds the top-level in-game menu with a settings button and, on standalone desktop builds only,
 * an exit button. Button presses arrive through the window's ExecuteCode event and are dispatched
 * by item code. The settings button toggles the main settings menu, which is created up front in
 * the constructor, through the windows manager. The exit button asks the player for confirmation
 * before ending the application.
 */
using SolleTo.Infrastructure;
using EvriNex.Infrastructure;
using EvriNex.Managers;
using EvriNex.Skins;
using EvriNex.Splashes;
using UnityEngine;

namespace EvriNex.Gui
{
    public class CraftyGameMenu : InGameMenuBase
    {
        public MainSettingsInGameMenu MainSettingsInGameMenu;

        protected WindowsManager windowsManager_;

        private SkinExporterWindow skinExporter_;

        public CraftyGameMenu()
        {
            SingletonManager.Get(out windowsManager_);

            MainSettingsInGameMenu = new MainSettingsInGameMenu();

            MenuWindow.AddTitle("UI_MainMenu");
            MenuWindow.AddButton(
                "UI_MainMenu_Settings",
                InGameMenuItemType.Action,
                InGameMenuItemCode.MainSettings,
                362
            );

            if( !CompileConstants.EDITOR && !CompileConstants.MOBILE )
            {
                MenuWindow.AddButton(
                    "UI_InGameMenu_ExitGame",
                    InGameMenuItemType.Action,
                    InGameMenuItemCode.Quit,
                    362
                );
            }

            MenuWindow.RefreshTitles();
            MenuWindow.SetContentWithBackground();
            MenuWindow.ExecuteCode += ExecuteCode;
        }

        /// <summary>
        /// Virtual so that derived menus can change the dispatch. Codes not listed in the switch
        /// are ignored.
        /// </summary>
        protected virtual void ExecuteCode(InGameMenuItem item)
        {
            switch (item.code)
            {
                case InGameMenuItemCode.MainSettings:
                    windowsManager_.ToggleWindow(MainSettingsInGameMenu.MenuWindow, false);
                    break;
                case InGameMenuItemCode.Quit:
                    // QuitAction runs only if the player confirms the dialog.
                    DialogWindowManager.AskFor("UI_QuitGameConfirm", QuitAction, true);
                    break;
                case InGameMenuItemCode.ToggleAdminUI:
                    ToggleAdminUI();
                    break;
                case InGameMenuItemCode.SkinExporter:
                    OpenSkinExporter();
                    break;
            }
        }

        private void ToggleAdminUI()
        {
            NguiManager nguiManager;

            SingletonManager.Get(out nguiManager);

            // Each call flips the NGUI UICamera component on or off. The null check makes the call
            // do nothing when no UI manager is registered.
            if (nguiManager != null)
                nguiManager.UiRoot.UICamera.enabled = !nguiManager.UiRoot.UICamera.enabled;
        }

        private void OpenSkinExporter()
        {
            PlayerSkinsManager playerSkinsManager;

            SingletonManager.Get(out playerSkinsManager);

            playerSkinsManager.OpenSkinExporter();
        }

        private void QuitAction()
        {
            if (CompileConstants.MOBILE)
            {
                Application.Quit();
            }
            else
            {
                // Outside mobile the process is killed at once, so Unity's normal quit sequence
                // and its shutdown callbacks do not run.
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
        }
    }
}
