using System;
using System.Collections.Generic;
using System.IO;
using EvriNex.Infrastructure;
using EvriNex.Splashes;
using Extensions;
using UnityEngine;

namespace EvriNex.Gui
{
    /// <summary>
    /// Opens and closes windows. The open ones are kept in the order they opened, the last in
    /// front; a click on the dark back panel closes the front one. The `dump` line of the player
    /// loop lists them.
    /// </summary>
    public class WindowsManager : PermanentSingleton
    {
        private readonly List<GameWindow> windows_ = new List<GameWindow>();

        /// <summary>
        /// What the in-game menu key does, set by the holder of the menu window.
        /// </summary>
        public Action ToggleInGameMenu;

        /// <summary>
        /// Off while a window changes without its show and hide transitions.
        /// </summary>
        public bool allowTransformation = true;

        public event Action WindowsCountChanged;

        public event Action AllWindowsClosed;

        public WindowsManager()
        {
            WindowsManagerShortcut.instance = this;
            UnityStandIn.PlayerLoop.Dump += Dump;
        }

        public bool AnyWindowIsOpen
        {
            get { return windows_.Count > 0; }
        }

        public GameWindow FrontWindow
        {
            get { return windows_.Count > 0 ? windows_[windows_.Count - 1] : null; }
        }

        public WindowType FrontWindowType
        {
            get { return FrontWindow != null ? FrontWindow.Type : WindowType.Default; }
        }

        public override void Init()
        {
            NguiManager nguiManager;
            if (SingletonManager.TryGet(out nguiManager))
            {
                ButtonSet.Up(nguiManager.UiRoot.BlackBackButton, HandleBackPanelClick);
                UpdateBackPanel();
            }
        }

        /// <summary>
        /// Opens a closed window in front (closing the others first when closeOthers is set, and
        /// those of its exclusive group), or closes an open one.
        /// </summary>
        public void ToggleWindow(GameWindow window, bool closeOthers = false)
        {
            if (window == null)
            {
                return;
            }
            if (window.Visible)
            {
                Close(window);
            }
            else
            {
                foreach (GameWindow other in windows_.ToArray())
                {
                    if (closeOthers || (window.ExclusiveGroup != 0 && other.ExclusiveGroup == window.ExclusiveGroup))
                    {
                        Close(other);
                    }
                }
                windows_.Add(window);
                window.Hierarchy.transform.SetAsLastSibling();
                window.SetVisible(true);
            }
            CountChanged();
        }

        /// <summary>
        /// Toggles the window GuiModuleHolder holds as T (a window type or an interface of one).
        /// </summary>
        public void ToggleWindow<T>() where T : class
        {
            T module;
            if (GuiModuleHolder.TryGet(out module))
            {
                ToggleWindow(module as GameWindow);
            }
        }

        /// <summary>
        /// Shows the waiting screen over everything, as while a purchase is confirmed.
        /// </summary>
        public void ShowWaitScreenWindow(bool show)
        {
            SplashScreenManager splashScreenManager;
            if (!SingletonManager.TryGet(out splashScreenManager))
            {
                return;
            }
            if (show)
            {
                splashScreenManager.ShowConnecting();
            }
            else
            {
                splashScreenManager.HideConnecting();
            }
        }

        public override void Dispose()
        {
            UnityStandIn.PlayerLoop.Dump -= Dump;
            if (WindowsManagerShortcut.instance == this)
            {
                WindowsManagerShortcut.instance = null;
            }
        }

        private void Close(GameWindow window)
        {
            windows_.Remove(window);
            window.SetVisible(false);
        }

        private void CountChanged()
        {
            UpdateBackPanel();
            WindowsCountChanged.SafeInvoke();
            if (windows_.Count == 0)
            {
                AllWindowsClosed.SafeInvoke();
            }
        }

        private void UpdateBackPanel()
        {
            NguiManager nguiManager;
            if (SingletonManager.TryGet(out nguiManager))
            {
                nguiManager.UiRoot.BlackBackWidget.gameObject.SetActive(AnyWindowIsOpen);
                nguiManager.UiRoot.BlackBackButton.gameObject.SetActive(AnyWindowIsOpen);
            }
        }

        private void HandleBackPanelClick()
        {
            GameWindow front = FrontWindow;
            if (front != null && !front.DontCloseOnBackPanelClick)
            {
                ToggleWindow(front);
            }
        }

        private void Dump(TextWriter output)
        {
            foreach (GameWindow window in windows_)
            {
                output.WriteLine("window {0}", window.GetType().Name);
            }
        }
    }
}
