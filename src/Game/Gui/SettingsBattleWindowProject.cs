/*
 * Builds the in-battle menu window. On each show it fetches the persisted user data and the
 * managers, instantiates the "UISettingsBattleWindowProject" prefab, wires its buttons and writes
 * the user id label. On hide it destroys that instance. Settings, exit and return each close this
 * window first. Settings then opens the in-game menu, and exit then opens ExitPvpWindow. The FPS
 * meter button appears only for admins.
 */
using System;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Infrastructure;
using UnityEngine;
using EvriNex;
using EvriNex.Gui;
using Object = UnityEngine.Object;

namespace Game.Gui
{
    public class SettingsBattleWindowProject : GameWindow
    {
        private UISettingsBattleWindowProjectHierarchy _root;

        private PrefabsManagerNGUI _prefabsManager;
        private WindowsManager _windowsManager;
        private PersistanceUserData _persistanceUserData;

        public SettingsBattleWindowProject() : base(false, false, false)
        {
            ViewChanged += OnViewChanged;
        }

        private void OnViewChanged(object sender, BoolEventArguments e)
        {
            if (Visible)
            {
                DontCloseOnBackPanelClick = false;
                // The order matters: InitRoot needs the prefabs manager from InitSingletons, and
                // InitElements needs the root that InitRoot creates.
                InitSingletons();
                InitRoot();
                InitElements();
            }
            else
            {
                Object.Destroy(_root.gameObject);
                _root = null;
            }
        }

        private void InitSingletons()
        {
            PersistanceManager.Get(out _persistanceUserData);
            SingletonManager.Get(out _prefabsManager);
            SingletonManager.Get(out _windowsManager);
        }

        private void InitRoot()
        {
            _root = _prefabsManager.InstantiateNGUIIn<UISettingsBattleWindowProjectHierarchy>("UISettingsBattleWindowProject",
                nguiManager.UiRoot.gameObject);

            SetContent(_root.transform, false, true);
        }

        private void InitElements()
        {
            InitButtons();
            InitUserId();
        }

        private void InitButtons()
        {
            ButtonSet.Up(_root.settings, HandleSettingsButton, ButtonSetGroup.InWindow);
            ButtonSet.Up(_root.exitBattle, HandleExitButton, ButtonSetGroup.InWindow);
            ButtonSet.Up(_root.gotoBattle, HandleGotoButton, ButtonSetGroup.InWindow);
            // Hidden by default. It is wired and shown only when DataStorage.isAdmin is set.
            _root.showFPSMeter.gameObject.SetActive(false);
            if (DataStorage.isAdmin)
            {
                ButtonSet.Up(_root.showFPSMeter, HandleFPSMeterButton, ButtonSetGroup.InWindow);
                _root.showFPSMeter.gameObject.SetActive(true);
            }
        }

        private void HandleSettingsButton()
        {
            _windowsManager.ToggleWindow(this);
            _windowsManager.ToggleInGameMenu();
        }

        private void HandleExitButton()
        {
            // This window is closed before ExitPvpWindow is toggled, so the two are not open at
            // once.
            _windowsManager.ToggleWindow(this);
            _windowsManager.ToggleWindow<ExitPvpWindow>();
        }

        private void HandleGotoButton()
        {
            _windowsManager.ToggleWindow(this);
        }

        private void HandleFPSMeterButton()
        {
            FPSIndicatorEngine indicator;
            // If no FPSIndicatorEngine is registered, the button hides itself instead of toggling
            // anything.
            if (SingletonManager.TryGet(out indicator))
            {
                indicator.SetActive(!indicator.IsActive);
            }
            else
            {
                _root.showFPSMeter.gameObject.SetActive(false);
            }
        }

        private void InitUserId()
        {
            Log.Info("[SettingsBattleWindowProject::InitUserId] {0}", _persistanceUserData.userId);
            // The localized pattern is used as a format string, with the user id as its only
            // argument.
            _root.userId.text = string.Format(Localisations.Get("ui.settings.user.id"), _persistanceUserData.userId);
        }
    }
}
