/*
 * Checks that each HUD state shows only the HUD modules in its mask. Two modules are added to the
 * permanent GUI holder, and their first child objects are found under the NGUI root. Each switch
 * is then judged by those objects' own active flags. The constructor rebuilds the singleton
 * registry from empty, so a module or alias left by another test cannot answer Get; Dispose
 * empties it again.
 */
using System;
using EvriNex;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using SolleTo.Infrastructure;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Tests in the "PlayerLoop" collection never run in parallel, because they share the static
    /// player loop and the singleton registry.
    /// </summary>
    [Collection("PlayerLoop")]
    public class HudStateSwitcherTests : IDisposable
    {
        public HudStateSwitcherTests()
        {
            // The loop is reset and the registry disposed before anything is registered, so every
            // permanent singleton below is a fresh instance.
            PlayerLoop.Reset();
            SingletonManager.Dispose();
            SingletonManager.TryAddPermanentSingleton<GuiModuleHolder>();
            SingletonManager.TryAddPermanentSingleton<NguiManager>();
            SingletonManager.TryAddPermanentSingleton<HudStateSwitcher>();
            SingletonManager.AddAlias<UnityEventRuntimeConductor, UnityEvent>(false);
            SingletonManager.AddAlias<PrefabsManagerNGUI, PrefabsManager>(false);
        }

        public void Dispose()
        {
            SingletonManager.Dispose();
            PlayerLoop.Reset();
        }

        [Fact]
        public void EachStateShowsTheHudOfItsMask()
        {
            GuiModuleHolder.Add<BasicHud>();
            GuiModuleHolder.Add<CastBarHud>();
            UIRootHierarchy root = SingletonManager.Get<NguiManager>().UiRoot;
            // Each module puts its prefab in its own container, so the first child of each
            // container stands for that module's HUD.
            GameObject menuButton = root.TopRightContainer.transform.GetChild(0).gameObject;
            GameObject castBar = root.CastBarContainer.transform.GetChild(0).gameObject;
            HudStateSwitcher switcher = SingletonManager.Get<HudStateSwitcher>();

            // Default shows the menu button but not the cast bar, and Game does the reverse, so
            // each assertion pair tells the two masks apart.
            switcher.Switch(HudState.Default);
            Assert.True(menuButton.activeSelf);
            Assert.False(castBar.activeSelf);

            switcher.Switch(HudState.Game);
            Assert.False(menuButton.activeSelf);
            Assert.True(castBar.activeSelf);

            // ENGINE_OFF is passed as a raw id from HudStateId.List rather than a HudState value,
            // and its mask hides both modules.
            switcher.Switch(HudStateId.List.ENGINE_OFF);
            Assert.False(menuButton.activeSelf);
            Assert.False(castBar.activeSelf);
        }
    }
}
