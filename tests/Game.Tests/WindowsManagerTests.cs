/*
 * Checks that WindowsManager opens a window registered in the GUI holder with its prefab and
 * closes it again. Opening makes the window the front window and lists it in the "dump" command's
 * output. A second toggle hides its hierarchy.
 */
using System;
using System.IO;
using EvriNex;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using Game.Gui;
using SolleTo.Infrastructure;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    [Collection("PlayerLoop")]
    public class WindowsManagerTests : IDisposable
    {
        public WindowsManagerTests()
        {
            PlayerLoop.Reset();
            SingletonManager.Dispose();
            SingletonManager.TryAddPermanentSingleton<GuiModuleHolder>();
            SingletonManager.TryAddPermanentSingleton<NguiManager>();
            SingletonManager.TryAddPermanentSingleton<WindowsManager>();
            SingletonManager.AddAlias<PrefabsManagerNGUI, PrefabsManager>(false);
            // The static project settings get an empty entry before any window is built.
            global::Content.ContentMap.ProjectSettings = new global::Content.ProjectSettingsEntries();
        }

        public void Dispose()
        {
            SingletonManager.Dispose();
            PlayerLoop.Reset();
        }

        [Fact]
        public void WindowOpensWithItsPrefabAndClosesThroughWindowsManager()
        {
            WatchAdsWindow window = GuiModuleHolder.Add<WatchAdsWindow>();
            WindowsManager windowsManager = SingletonManager.Get<WindowsManager>();

            // Toggling by type opens the instance held by GuiModuleHolder.
            windowsManager.ToggleWindow<WatchAdsWindow>();
            Assert.True(window.Visible);
            Assert.Same(window, windowsManager.FrontWindow);
            Assert.True(window.Hierarchy.gameObject.activeInHierarchy);
            // The window's prefab is created as the first child of its container, named "UI" plus
            // the window's type name.
            Assert.Equal("UIWatchAdsWindow", window.Conteiner.transform.GetChild(0).name);
            StringWriter dump = new StringWriter();
            // The "dump" command writes the current UI state to the writer, where the open window
            // is listed.
            PlayerLoop.Execute("dump", dump);
            Assert.Contains("window WatchAdsWindow", dump.ToString());

            // Toggling the same instance again closes it, leaving no window open.
            windowsManager.ToggleWindow(window);
            Assert.False(window.Visible);
            Assert.False(windowsManager.AnyWindowIsOpen);
            // Closing deactivates the window's own hierarchy object.
            Assert.False(window.Hierarchy.gameObject.activeSelf);
        }
    }
}
