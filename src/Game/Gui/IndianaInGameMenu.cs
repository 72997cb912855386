/*
 * Builds the in-game menu window: a grid of wide buttons that depends on the current game state
 * type and the admin flag, plus sound, music, auto-aim and auto-fire toggles that write persisted
 * user settings. RefreshButton clears the old buttons and creates new ones through AddButton into
 * a pending list. AssignButtons then moves them into two-button rows under the base grid. The
 * rebuild runs once in the constructor and again each time the singleton manager reports the
 * DataLoaded phase. While the window is shown, the content envelope is re-fitted every frame from
 * the Update event.
 */
using System;
using System.Collections.Generic;
using SolleTo.GameStates;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex;
using EvriNex.Content;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using EvriNex.ShapeEngine;
using EvriNex.Sounds;
using EvriNex.Splashes;
using CraftyMultiplayerEngine;
using CraftyNetworkEngine;
using Extensions;
using Game;
using Game.GameStates;
using Game.Gui;
using Game.Server;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Game.Gui
{
    public class IndianaInGameMenu : EvriNex.GameWindow
    {
        /// <summary>
        /// Fetched again from the singleton manager on every rebuild; ReturnAction reads its type.
        /// </summary>
        GameState gameState_;
        UIMainMenuHierarchyProject hierarchy_;
        PrefabsManagerNGUI prefabsManager_;
        WindowsManager windowsManager_;
        SoundManager soundManager_;
        PermanentUnityEvent unityEvent_;
        FPSIndicatorEngine _fpsIndicator;
        AutoAimController _autoAimController;
        public MainSettingsInGameMenuProject mainSettingsInGameMenu;
        public LangSelectionWindowProject langSelectionWindow;

        /// <summary>
        /// Persisted settings object; each toggle handler changes it and saves it right away.
        /// </summary>
        PersistanceUserSettings userSettings;
        
        public IndianaInGameMenu () : base (true, true)
        {
            buttons = new List<UIButton> ();
            
            SingletonManager.Get<PrefabsManagerNGUI> (out prefabsManager_);
            SingletonManager.Get<WindowsManager> (out windowsManager_);
            SingletonManager.Get<SoundManager> (out soundManager_);
            SingletonManager.Get<PermanentUnityEvent> (out unityEvent_);
            SingletonManager.Get<FPSIndicatorEngine> (out _fpsIndicator);
            PersistanceManager.Get<PersistanceUserSettings>(out userSettings);
 
            // Besides the build at the end of this constructor, the buttons are rebuilt whenever
            // the DataLoaded phase completes.
            SingletonManager.PhaseCompleted += HandleSingletonPhaseCompleted;

            mainSettingsInGameMenu = new MainSettingsInGameMenuProject ();
            langSelectionWindow = new LangSelectionWindowProject ();
            // A restart request from the language window reloads game state 1 through RestartGame.
            langSelectionWindow.RestartGame += (s, e) => { RestartGame (); };

            // Stored values are applied before the change handlers are attached, so this initial
            // assignment reaches neither ActionToggleSound nor ActionToggleMusic and causes no
            // save.
            hierarchy_.toggleSound.value = userSettings.soundOn;
            hierarchy_.toggleMusic.value = userSettings.musicOn;

            EventDelegate.Add (hierarchy_.toggleSound.onChange, () => { ActionToggleSound (hierarchy_.toggleSound.value); });
            EventDelegate.Add (hierarchy_.toggleMusic.onChange, () => { ActionToggleMusic (hierarchy_.toggleMusic.value); });


            hierarchy_.toggleAutoAim.value = userSettings.isUseAutoAim;
            hierarchy_.toggleAutoFire.value = userSettings.isUseAutoFire;
            EventDelegate.Add (hierarchy_.toggleAutoAim.onChange, () => { ActionToogleAutoAim (hierarchy_.toggleAutoAim.value); });
            EventDelegate.Add (hierarchy_.toggleAutoFire.onChange, () => { ActionToogleAutoFire (hierarchy_.toggleAutoFire.value); });

            // The language button is hidden, yet it is still wired and given the current flag
            // sprite, so activating its GameObject is enough to bring it back.
            hierarchy_.buttonLanguage.gameObject.SetActive (false);
            ButtonSet.Up (hierarchy_.buttonLanguage, ActionToggleLangSelection, ButtonSetGroup.InWindow);
            hierarchy_.languageFlag.spriteName = langSelectionWindow.currentFlagIcon;

            RefreshButton ();

            SetContent (hierarchy_.transform, true, true);
            
            SetEnvelop (Hierarchy.envelopContent);
            
            ViewChanged += OnViewChanged;
        }

        /// <summary>
        /// Ties the envelope's per-frame Execute to visibility: it is subscribed to Update when the
        /// window is shown and unsubscribed when it is hidden, so a hidden menu does no envelope
        /// work.
        /// </summary>
        void OnViewChanged(object s, BoolEventArguments e)
        {
            if (e.Value)
            {
                SetEnvelop(Hierarchy.envelopContent);
                unityEvent_.Subscribe(UnityEventType.Update, Hierarchy.envelopContent.Execute);
            }
            else
            {
                unityEvent_.Unsubscribe(UnityEventType.Update, Hierarchy.envelopContent.Execute);
            }
        }

        /// <summary>
        /// Fixed padding of 70 units per side, with the left and bottom values negated.
        /// </summary>
        void SetEnvelop(EnvelopContent env)
        {
           env.padLeft = -70;
           env.padRight = 70;
           env.padTop = 70;
           env.padBottom = -70;
        }

        /// <summary>
        /// Removes every menu button so RefreshButton can rebuild from scratch, and also clears the
        /// settings and language windows.
        /// </summary>
        public override void Clear ()
        {
            buttons.Clear ();

            mainSettingsInGameMenu.MenuWindow.Clear ();
            langSelectionWindow.Clear ();

            // AssignButtons moved BottomGroup under BaseGrid, so it is moved back first to keep it
            // out of the destroy loop below.
            hierarchy_.BottomGroup.transform.SetParent (hierarchy_.transform);

            // Destroys the row grids and any unpaired button that AssignButtons parented to
            // BaseGrid. Unity defers the actual destruction to the end of the frame, so these
            // children still exist until then.
            foreach (Transform childTransform in hierarchy_.BaseGrid.transform)
            {
                UnityEngine.Object.Destroy(childTransform.gameObject);
            }
        }

        /// <summary>
        /// Buttons created since the last Clear that are not yet placed; AssignButtons empties it
        /// once they are parented into the grid.
        /// </summary>
        List<UIButton> buttons;

        /// <summary>
        /// Creates a wide button from the green prefab, or from the orange one when isGreen is
        /// false, and queues it in buttons for AssignButtons. The title is passed through
        /// Localisations.Get, and that includes the plain-text admin titles.
        /// </summary>
        private void AddButton (string title, System.Action sction,bool isGreen=true,int width=650, int height=120)
        {
            UIButton button;
            if (isGreen)
                button = prefabsManager_.InstantiateNGUIIn<UIButton> ("UIWideButtonGreen", hierarchy_.gameObject);
            else
                button = prefabsManager_.InstantiateNGUIIn<UIButton> ("UIWideButtonOrange", hierarchy_.gameObject);

            UIWidget widget = button.GetComponent<UIWidget> ();
            widget.width = width;
            widget.height = height;
            widget.depth = 5;

            BoxCollider bc = button.GetComponentInChildren<BoxCollider> ();
            // The collider is resized to the widget's width and height so the clickable area
            // matches the drawn button.
            bc.size = new Vector3(width, height, 0);

            UILabel label = button.GetComponentInChildren<UILabel> ();
            label.text = Localisations.Get(title);
            // Depth 6 keeps the label above the button widget, which sits at depth 5.
            label.depth = 6;
            label.fontSize = 70;

            ButtonSet.Up (button, sction, ButtonSetGroup.InWindow);

            buttons.Add (button);
        }
    
        /// <summary>
        /// Lays out the queued buttons two per row: each pair goes into a fresh copy of LineGrid
        /// under BaseGrid, and an odd last button is parented straight to BaseGrid. For five
        /// buttons, countInRow is 4, giving two rows of two with the fifth button alone; for one
        /// button, no row is made.
        /// </summary>
        private void AssignButtons()
        {
            var totalButtonsCount = buttons.Count;
            int countInRow = (totalButtonsCount & 1) == 1? 
                totalButtonsCount - 1 : totalButtonsCount;
            int i;
            // Each pass advances i twice, which relies on countInRow being even.
            for (i = 0; i < countInRow;)
            {
                Transform tr = GameObject.Instantiate(hierarchy_.LineGrid.transform);
                tr.SetParent(hierarchy_.BaseGrid.transform);
                tr.localScale = Vector3.one;

                buttons[i].transform.SetParent(tr);
                i++;

                buttons[i].transform.SetParent(tr);
                i++;

                UIGrid grid = tr.GetComponent<UIGrid>();
                grid.enabled = true;
            }
            
            for (; i < totalButtonsCount; i++)
            {
                buttons[i].transform.SetParent(hierarchy_.BaseGrid.transform);
            }
            
            buttons.Clear();

            // BottomGroup is parented last so it comes after the buttons among BaseGrid's
            // children, and enabling the grid then lets it arrange them all.
            hierarchy_.BottomGroup.transform.SetParent (hierarchy_.BaseGrid.transform);
            hierarchy_.BaseGrid.enabled = true;
        }
        private void HandleSingletonPhaseCompleted (SingletonManagerCore.SingletonPhase phase)
        {
            // Other phases are ignored.
            if (phase == SingletonManagerCore.SingletonPhase.DataLoaded)
            {
                RefreshButton ();
            }
        }

        /// <summary>
        /// Settings always comes first. The PvP, Sandbox and HideNSeek states add a PvP exit
        /// button, Lobby adds a change-player button, and Level or any unlisted type adds nothing
        /// more. Admins get four extra orange debug buttons, and builds that are neither editor nor
        /// mobile get a quit button. For a non-admin desktop player in the Lobby that makes three
        /// buttons: one row of two, with quit alone.
        /// </summary>
        void RefreshButton ()
        {
            gameState_ = SingletonManager.Get<GameState> ();

            Clear ();
            
            AddButton ("UI_MainMenu_Settings", ActionToggleSettings, true, 650, 120);

            switch (gameState_.type)
            {
               
                case GameStateType.Level:
                    break;
                    
                case GameStateType.SoloPVP:
                case GameStateType.TeamPVP:
                case GameStateType.CapturePointPVP:
                case GameStateType.Sandbox:
                case GameStateType.HideNSeek:
                   AddButton ("UI_PvpExitButton", ActionExitPvp, true, 650, 120);
                    break;
                    
                case GameStateType.Lobby:
                    AddButton ("UI_Settings_Menu_Change_Player", ActionUpdateNickname);
                    break;
            }

            if (DataStorage.isAdmin)
            {
                AddButton ("Show FPS indicator", ActionToggleFPSIndicator, false, 650, 120);
                AddButton ("Toggle UI", ActionToggleAdminUi, false, 650, 120);
                AddButton ("RESET PROGRESS", ActionResetProgress, false, 650, 120);
                AddButton ("Toogle AimView", ActionToogleAimView, false, 650, 120);
            }
            
            if (!CompileConstants.EDITOR && !CompileConstants.MOBILE)
            {
                AddButton ("UI_InGameMenu_ExitGame", ActionQuitApplicatiomn);
            }

            AssignButtons();
            // The envelope is fitted once more 0.1 seconds later, not right away, after the new
            // grids have been enabled.
            UnityTimer timer = new UnityTimer(0.1f);
            timer.Completeted += () => Hierarchy.envelopContent.Execute();
            timer.Start();
        }

        void RestartGame()
        {
            GameStatesManager.LoadGameStateAsync (1);
        }

        /// <summary>
        /// Quits the current level as incomplete; in any other state type it does nothing.
        /// </summary>
        void ReturnAction ()
        {
            if (gameState_.type == GameStateType.Level)
            {
                LevelsManager levelsManager = SingletonManager.Get<LevelsManager>();
                levelsManager.QuitLevelIncomplete();
            }
        }
        
        /// <summary>
        /// Resets the saved player data, then reloads game state 1, the same state that RestartGame
        /// loads.
        /// </summary>
        void ResetProgressAction ()
        {
            PlayerDataSaver playerDataSaver;
            
            SingletonManager.Get(out playerDataSaver);
            playerDataSaver.ResetSaveDate();
            
            GameStatesManager.LoadGameStateAsync (1);
        }

        private void ActionToggleSettings ()
        {
            windowsManager_.ToggleWindow (mainSettingsInGameMenu.MenuWindow, false);
        }

        private void ActionToggleLangSelection ()
        {
            windowsManager_.ToggleWindow (langSelectionWindow, false);
        }

        private void ActionToggleAdminUi ()
        {
            // Flips the UI camera's enabled flag, so a second press restores it.
            nguiManager.UiRoot.UICamera.enabled = !nguiManager.UiRoot.UICamera.enabled;
        }

        private void ActionToggleFPSIndicator ()
        {
            _fpsIndicator.SetActive(!_fpsIndicator.IsActive);
        }

        private void ActionQuitApplicatiomn ()
        {
            // ActionQuit is handed to the confirmation dialog instead of running directly.
            DialogWindowManager.AskFor("UI_QuitGameConfirm", ActionQuit, true);
        }

        private void ActionQuit ()
        {
            // On mobile the application quits normally; elsewhere the process is killed outright.
            // The quit button is only added for non-mobile, non-editor builds, so from this menu
            // the kill branch is the one reached.
            if(CompileConstants.MOBILE)
                Application.Quit();
            else
                System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

        private void ActionResetProgress ()
        {
            DialogWindowManager.AskFor("RESET ALL PROGRESS?", ResetProgressAction, true);
        }

        private void ActionToogleAimView()
        {
            // TryGet leaves the debug flag alone when no AutoAimController is registered.
            if (SingletonManager.TryGet<AutoAimController> (out _autoAimController))
                _autoAimController.debugRect = !_autoAimController.debugRect;
        }

        void ActionReturn ()
        {
            DialogWindowManager.AskFor ("UI_RestartGameConfirm", ReturnAction, true);
        }

        private void ActionExitPvp()
        {
            // The in-game menu is toggled before the confirmation dialog opens, and the hard PvP
            // exit is handed to that dialog.
            windowsManager_.ToggleInGameMenu();
            DialogWindowManager.AskFor("UI_PvpExitConfirmWarning", PvpExitLogic.ExitPvpHard, true);
        }

        private void ActionUpdateNickname ()
        {
            // This window is hidden before ChangeNicknameRequested is raised.
            windowsManager_.ToggleWindow (this, false);
            ChangeNicknameRequested.SafeInvoke ();
        }
        
        public event Action ChangeNicknameRequested;

        private void ActionHelpButton ()
        {
            Application.OpenURL (GameEngineContentMap.ClientSettings.HelpURL);
            Log.Info ("Need implement this stuff!");
        }

	/// <summary>
	/// Applies the music flag to the sound manager and to the persisted settings, saves them, then
	/// calls UpdateVolume so the change takes effect.
	/// </summary>
	private void ActionToggleMusic (bool value)
        {
            Log.Temp ("ToggleMusic {0}", value);
            
            soundManager_.musicOn = value;
            userSettings.musicOn = value;
            
            PersistanceManager.Save (userSettings);
            soundManager_.UpdateVolume();
        }

        /// <summary>
        /// Same sequence as ActionToggleMusic, for the sound flag.
        /// </summary>
        private void ActionToggleSound (bool value)
        {
            Log.Temp ("ToggleSound {0}", value);
            soundManager_.soundOn = value;
            userSettings.soundOn = value;
            PersistanceManager.Save (userSettings);
            soundManager_.UpdateVolume();
        }
        
        /// <summary>
        /// The setting is saved even when no AutoAimController exists; a live controller also gets
        /// the new value at once.
        /// </summary>
        private void ActionToogleAutoAim (bool value)
        {
            Log.Info ("ToggleAutoAim {0}", value);
            userSettings.isUseAutoAim = value;
            PersistanceManager.Save (userSettings);

            if (SingletonManager.TryGet<AutoAimController> (out var autoAim))
                autoAim.useAutoAim = userSettings.isUseAutoAim;
        }
        
        /// <summary>
        /// Saved the same way as auto-aim; a registered CombatInteraction gets the new value
        /// immediately.
        /// </summary>
        private void ActionToogleAutoFire (bool value)
        {
            Log.Info ("ToggleAutoFire {0}", value);
            userSettings.isUseAutoFire = value;
            PersistanceManager.Save (userSettings);

            if (SingletonManager.TryGet<EvriNex.Player.CombatInteraction> (out var comIntr))
                comIntr.useAutoFire = userSettings.isUseAutoFire;
        }
    }
}
