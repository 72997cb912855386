using System;
using Content;
using EvriNex;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using EvriNex.Managers;
using EvriNex.Player;
using EvriNex.ShapeEngine;
using Game.Gui;
using Game.Tutorial;
using SolleTo.Infrastructure;
using UnityEngine;
using UnityStandIn;
using Xunit;
using SingletonPhase = SolleTo.Infrastructure.SingletonManagerCore.SingletonPhase;

namespace Game.Tests
{
    [Collection("PlayerLoop")]
    public class TutorialTests : IDisposable
    {
        public TutorialTests()
        {
            PlayerLoop.Reset();
            SingletonManager.Dispose();
            ContentMap.GameConstants = new GameConstantsEntries();
            // The tutorial level's services, as GameEngineBindings.AddEngineSingletons adds them.
            SingletonManager.TryAddPermanentSingleton<GuiModuleHolder>();
            SingletonManager.TryAddPermanentSingleton<MyPlayerManager>();
            SingletonManager.TryAddPermanentSingleton<NguiManager>();
            SingletonManager.TryAddPermanentSingleton<HudStateSwitcher>();
            SingletonManager.AddAlias<PlayerCameraManager, CameraManager>(true);
            SingletonManager.AddAlias<UnityEventRuntimeConductor, UnityEvent>(false);
            SingletonManager.AddAlias<InputManagerNGUI, InputManager>(false);
            SingletonManager.AddAlias<PrefabsManagerNGUI, PrefabsManager>(false);
            SingletonManager.Add<ShapeManager>();
            SingletonManager.InitiatePhase(SingletonPhase.Init);
            GuiModuleHolder.AddAlias<BattleHudProject, IPlayerControlsHud>();
        }

        public void Dispose()
        {
            SingletonManager.Dispose();
            PlayerLoop.Reset();
        }

        [Fact]
        public void LookingAroundThenJumpingMovesTheTutorialOn()
        {
            TutorialManager tutorial = TutorialManager.LateInit(ContentMap.GameConstants.TUTORIAL_LEVEL_ID);
            Assert.IsType<TutorialStateRotate>(tutorial.CurrentState);
            BattleHudProject hud = GuiModuleHolder.Get<BattleHudProject>();
            PlayerLoop.Frames(40);
            Assert.False(hud.joystick.gameObject.activeSelf);
            Assert.False(hud.root.actionSlots.jumpSlot.gameObject.activeSelf);

            // The player looks 45 degrees aside: the joystick comes back and the jump is taught.
            Transform camera = SingletonManager.Get<CameraManager>().Transform;
            camera.rotation = Quaternion.Euler(0f, 45f, 0f);
            PlayerLoop.Frame();
            Assert.IsType<TutorialStateJump>(tutorial.CurrentState);
            Assert.True(hud.joystick.gameObject.activeSelf);
            Assert.True(hud.root.actionSlots.jumpSlot.gameObject.activeSelf);

            PlayerLoop.Execute("key Space", System.IO.TextWriter.Null);
            PlayerLoop.Frame();
            Assert.IsType<TutorialStateVoxelDestroy>(tutorial.CurrentState);
        }
    }
}
