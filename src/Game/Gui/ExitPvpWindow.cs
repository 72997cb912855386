/*
 * Builds the confirmation window shown before leaving a battle. Each time the window becomes
 * visible it fetches its managers, instantiates the "UIExitPvpWindow" prefab under the NGUI root,
 * wires the OK and No buttons, and fills the info label with the exit penalty for the player's
 * current level. When it is hidden, that instance is destroyed. OK closes the window and then
 * either quits the level incomplete or exits PvP. No only closes the window.
 */
using System;
using SolleTo.Content;
using SolleTo.GameStates;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Infrastructure;
using EvriNex.Player;
using CraftyMultiplayerEngine;
using Extensions;
using UnityEngine;
using EvriNex;
using EvriNex.Gui;
using Object = UnityEngine.Object;



namespace Game.Gui
{
    public class ExitPvpWindow : GameWindow
    {
        /// <summary>
        /// Holds a value only while the window is visible. It is set when the window is shown and
        /// cleared after the instance is destroyed.
        /// </summary>
        private UIExitPvpWindowHierarchy _hierarchy;

        private PrefabsManagerNGUI _prefabsManager;
        private WindowsManager _windowsManager;
        private MyPlayerManager _myPlayerManager;

        public ExitPvpWindow() : base(false, false, false)
        {
            ViewChanged += HandleViewChanged;
        }

        /// <summary>
        /// Removes the handler added in the constructor, so later visibility changes no longer
        /// build or destroy the hierarchy.
        /// </summary>
        public override void Clear()
        {
            ViewChanged -= HandleViewChanged;
        }

        private void HandleViewChanged(object sender, BoolEventArguments e)
        {
            if (Visible)
            {
                DontCloseOnBackPanelClick = false;
                // The managers are fetched again on every show, before the prefab call that needs
                // the prefabs manager.
                SingletonManager.Get(out _prefabsManager);
                SingletonManager.Get(out _windowsManager);
                SingletonManager.Get(out _myPlayerManager);
                _hierarchy = _prefabsManager.InstantiateNGUIIn<UIExitPvpWindowHierarchy>("UIExitPvpWindow",nguiManager.UiRoot.gameObject);
                // The label is emptied here, and UpdateWidgets then writes the localized penalty
                // text into it.
                _hierarchy.info.text = string.Empty;
                _hierarchy.info.transform.parent.gameObject.SetActive(true);
                ButtonSet.Up(_hierarchy.okBtn, HandleOkButton, ButtonSetGroup.InWindow);
                ButtonSet.Up(_hierarchy.noBtn, HandleNoButton, ButtonSetGroup.InWindow);

                SetContent(_hierarchy.transform, false, true);

                UpdateWidgets();
            }
            else
            {
                Object.Destroy(_hierarchy.gameObject);
                _hierarchy = null;
            }

        }

        private void UpdateWidgets()
        {
            ExpLevelsEntries expLevelsEntries;
            // If the level has no entry, the out variable stays null and the penalty shown is 0.
            MultiplayerContentMap.ExpLevels.TryGetValue(_myPlayerManager.model.level, out expLevelsEntries);
            var penaltyExitBattle = 0;
            if (expLevelsEntries != null)
            {
                // The stored penalty is negated for display. For example, a stored 50 is passed to
                // the localization as -50.
                penaltyExitBattle = -expLevelsEntries.penalty_exit_battle;
            }
            // The flag is fixed at false, so the label's parent is hidden right after the text is
            // set, and the layout refresh always runs.
            var enabled = false;
            _hierarchy.info.text = UtilsLocalization.Localize("ui.exit.pvp.info", penaltyExitBattle);
            _hierarchy.info.transform.parent.gameObject.SetActive(enabled);
            if (!enabled) 
            {
                _hierarchy.UpdateLayout();
            }
        }

        /// <summary>
        /// Closes the window before leaving the battle, and the statistics event is sent last; in a
        /// level, which has no PvP online, the level is quit as the in-game menu's return does.
        /// </summary>
        private void HandleOkButton()
        {
            _windowsManager.ToggleWindow(this);
            if (SingletonManager.Get<GameState>().type == GameStateType.Level)
            {
                SingletonManager.Get<LevelsManager>().QuitLevelIncomplete();
                return;
            }
            PvpExitLogic.ExitPvpHard();
            StatisticsManager.SendEvent("af_get_out_battle");
        }

        /// <summary>
        /// Closing is the only action here. The battle state is left as it was.
        /// </summary>
        private void HandleNoButton()
        {
            _windowsManager.ToggleWindow(this);
        }
    }
}
