/*
 * Sets up the player's battle HUD once game logic has loaded: it adds debug toggle buttons and
 * registers the HUD modules with GuiModuleHolder. Init fetches the managers it needs.
 * OnLogicLoaded calls LoadAllHudsAndWindows unless DataStorage.manualLoadOnly is set, in which
 * case that method has to be called directly. The inited_ flag limits module registration to a
 * single run, while button generation repeats on every load.
 */
using System;
using UnityEngine;
using SolleTo;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex;
using EvriNex.Gui;
using Content;
using EvriNex.Banking;
using EvriNex.Infrastructure;
using CraftyMultiplayerEngine;
using Game.GameStates;
using Game.Gui;
using RemoteData.Lua;
using Action = System.Action;
using CraftyVoxelEngine;

namespace Game.Gui
{
    public class PlayerWindowsHolder : PermanentSingleton
    {
        private BasicHudProject basicHud_;
        
        private SolleTo.Utils.DebugButtonsManager debugButtonsManager_;

        private WindowsManager windowsManager_;
        private PrefabsManagerNGUI prefabsManager_;

        /// <summary>
        /// Set by the first LoadAllHudsAndWindows; it guards the HUD module setup and also stops
        /// Init from fetching the prefab and window managers again.
        /// </summary>
        private bool inited_;

        public override bool AllowReinitialization { get { return true; } }

        public override void Init()
        {
            // Fetched before the inited_ check so a reinitialisation refreshes it; the two
            // managers below keep their first references once windows are set up.
            SingletonManager.Get(out debugButtonsManager_);
            if (inited_)
                return;

            SingletonManager.Get(out prefabsManager_);
            SingletonManager.Get(out windowsManager_);
        }

        public override void OnLogicLoaded()
        {
            if (!DataStorage.manualLoadOnly)
            {
                LoadAllHudsAndWindows();
            }
        }

        public void LoadAllHudsAndWindows()
        {
            // Runs ahead of the guard, so every call adds the debug buttons again; only the HUD
            // module registration happens once.
            GenerateButtons();
            if (inited_)
                return;

            inited_ = true;

            InitWindows();
        }

        #region Buttons

        public override void Dispose() { }
        private void GenerateButtons()
        {
            if (DataStorage.isAdmin)
            {
                VoxelDebug debug;
                SingletonManager.Get(out debug);
                debugButtonsManager_.Add(Localisations.Get("UI_LeftSideMenu_Debug"), KeyCode.I,
                    () => { debug.active = !debug.active; },
                    false);
            }

            // In test content builds, key M flips the static debug switch of the voxel interaction
            // effects.
            if (CompileConstants.CONTENT_IS_TEST)
            {
                debugButtonsManager_.Add("FX", KeyCode.M, delegate
                {
                    CraftyVoxelEngine.FX.VoxelInteractionEffects.debugEnabled = !CraftyVoxelEngine.FX.VoxelInteractionEffects.debugEnabled;
                }, false);
            }
        }
        #endregion

        #region InitWindows

        private void InitWindows()
        {
            // Only the basic HUD instance is kept in a field; the other modules are left to
            // GuiModuleHolder.
            basicHud_ = GuiModuleHolder.Add<BasicHudProject>();
            GuiModuleHolder.AddAlias<BattleHudProject, IPlayerControlsHud>();
            GuiModuleHolder.Add<CrosshairHUDProject>();
            GuiModuleHolder.Add<ZoomHUDProject>();
            GuiModuleHolder.Add<DamageIndicatorHUDProject>();
            GuiModuleHolder.Add<CapturePointsHUDProject>();
            GuiModuleHolder.Add<PlayerStatsHudProject>();
            GuiModuleHolder.Add<LevelTimerHUD>();
            GuiModuleHolder.Add<MyPlayerHurtControllerProject>();
            GuiModuleHolder.Add<MyPlayerWhiteBlinkController>();

        }
        #endregion

        #region Handlers
        protected void HandleMarketClick(object sender, EventArgs e)
        {
            windowsManager_.ToggleWindow<IShop>();
        }
        #endregion
    }
}
