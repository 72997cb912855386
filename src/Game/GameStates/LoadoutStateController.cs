/*
 * Drives the player's cycle between loadout, live play and the kill cam in a multiplayer match.
 * The GameStarted and NotReady events of MultiplayerStateManager become SetState calls, and
 * SetState sends each new state to one transition method. StartGame subscribes to the player
 * model's Died event, whose handler moves to one of the two kill cam states. Readiness is sent
 * back through the state manager from several places: the ready button, the continue button after
 * death, the force-respawn timer started by a kill cam, and the splash hiding after loadout.
 * Dispose releases the timer, kill cam and state manager, removes the lobby HUD and drops the
 * death, continue-button and splash subscriptions.
 */
using System;
using CraftyMultiplayerEngine;
using EvriNex;
using EvriNex.Managers;
using EvriNex.Models;
using EvriNex.Player;
using SolleTo.Infrastructure;
using EvriNex.Gui;
using CraftyNetworkEngine;
using Content;
using EvriNex.Content;
using Game.Banking;
using Game.Gui;

namespace Game.GameStates
{
    public class LoadoutStateController : IDisposable
    {
        private PlayerCameraManager cameraManager_;
        /// <summary>
        /// Starts as Undefined. SetState compares against it to ignore repeated states and to
        /// refuse Loadout while in Game.
        /// </summary>
        private State currentState_;
        /// <summary>
        /// Its Completed event calls HandleForceRespawnTimerElapsed, which sends readiness
        /// automatically when a kill cam wait runs out.
        /// </summary>
        private ForceRespawnTimer forceRespawnTimer_;
        private HudStateSwitcher hudStateSwitcher_;
        private MultiplayerStateManager multiplayerState_;
        private BattleStatsTableManager battleStatsTableManager_;
        private MyPlayerManager myPlayerManager_;
        private PurchasesDataManager purchasesDataManager_;
        private Game.Server.IndianaPvpManager pvpManager_;
        private SlotManager slotManager_;
        private StatisticsDataManager statisticsDataManager_;
        private WindowsManager windowsManager_;
        
        public LoadoutStateController()
        {
            Log.Info("[LoadoutStateController] create");
            
            // All nine collaborators are resolved from SingletonManager once, here in the
            // constructor, and kept for the controller's lifetime.
            SingletonManager.Get(out pvpManager_);
            SingletonManager.Get(out slotManager_);
            SingletonManager.Get(out statisticsDataManager_);
            SingletonManager.Get(out purchasesDataManager_);
            SingletonManager.Get(out myPlayerManager_);
            SingletonManager.Get(out cameraManager_);
            SingletonManager.Get(out hudStateSwitcher_);
            SingletonManager.Get(out battleStatsTableManager_);
            SingletonManager.Get(out windowsManager_);
            
            // The state manager is created and owned here and disposed in Dispose. Its GameStarted
            // and NotReady events map to the Game and Loadout states.
            multiplayerState_ = new MultiplayerStateManager();
            multiplayerState_.GameStarted += SetGameState;
            multiplayerState_.NotReady += SetLoadoutState;
            battleStatsTableManager_.ContinueButtonClicked += RespawnPlayerOnStart;

            // The HUD module is registered with GuiModuleHolder here and removed again in Dispose.
            // Its ready and back buttons are wired to this controller.
            LobbyHud = GuiModuleHolder.Add<Game.Gui.LobbyHud>();
            LobbyHud.OverrideStateButtons();
            LobbyHud.ReadyForPvpButtonClicked += HandleReadyForPvpButtonClicked;
            LobbyHud.BackFromPvpButtonClicked += HandleBackFromPvpButtonClicked;
            KillCamModule = new KillCamModule();

            forceRespawnTimer_ = new ForceRespawnTimer();
            forceRespawnTimer_.Completed += HandleForceRespawnTimerElapsed;
        }

        public Game.Gui.LobbyHud LobbyHud { get; private set; }

        public KillCamModule KillCamModule { get; private set; }

        /// <summary>
        /// Removes the death and splash handlers whatever the current state is, because either one
        /// may or may not be attached when disposal happens.
        /// </summary>
        public void Dispose()
        {
            forceRespawnTimer_.Dispose();
            myPlayerManager_.model.Died -= HandlePlayerDeath;
            battleStatsTableManager_.ContinueButtonClicked -= RespawnPlayerOnStart;
            SingletonManager.Get<IndianaGameBindings>().SplashHided -= AutoStartBattle;
            
            multiplayerState_.Dispose();
            KillCamModule.Dispose();
            
            GuiModuleHolder.Remove(LobbyHud);
        }

        /// <summary>
        /// Ignores a request for the current state and refuses Loadout while in Game, logging an
        /// error in both cases. Otherwise it records the state before running that state's
        /// transition. For example, Game to Loadout is rejected, but Game to KillCam and then
        /// Loadout passes. Undefined has no case, so asking for it only updates the field.
        /// </summary>
        public void SetState(State state)
        {
            if (state != currentState_)
            {
                if (state == State.Loadout && currentState_ == State.Game)
                {
                	Log.Error("[LoadoutStateController: SetState] state == State.Loadout && currentState_ == State.Game");
                	return;
                }
                
                Log.Info("LoadoutStateController: SetState " + state);

                currentState_ = state;

                switch (state)
                {
                    case State.LastHiderKillCam:
                        GoToLastHiderKillCam();
                        break;
                    case State.KillCam:
                        GoToKillCam();
                        break;
                    case State.Loadout:
                        GoToLoadout();
                        break;
                    case State.Game:
                        StartGame();
                        break;
                }
            }
            else
            {
            	Log.Error("[LoadoutStateController: SetState] Already has the same state");
            }
        }

        /// <summary>
        /// Undefined is the first member, so it is the default value of currentState_ before any
        /// SetState call.
        /// </summary>
        public enum State
        {
            Undefined,
            Game,
            KillCam,
            LastHiderKillCam,
            Loadout
        }

        /// <summary>
        /// Ends the force-respawn timer by disposing it instead of calling Stop.
        /// </summary>
        public void StopRespawnTimer()
        {
            forceRespawnTimer_.Dispose();
        }

        private void GoToLastHiderKillCam()
        {
            GoToKillCam(true);
        }

        /// <summary>
        /// Shared by both kill cam states. isLastHider is only passed on to KillCamModule.SetDead.
        /// </summary>
        private void GoToKillCam(bool isLastHider = false)
        {
            LobbyHud.SetActiveStartButton(true);
            
            string attackerId = myPlayerManager_.model.AttackerId;
            // Detaching Died here keeps the handler from being attached twice, because StartGame
            // adds it again on the next Game entry.
            myPlayerManager_.model.Died -= HandlePlayerDeath;

            // With no recorded attacker the method stops after re-enabling the start button and
            // detaching Died. The player is not moved, no kill cam is shown and no respawn timer
            // runs, although the state is already KillCam.
            if (attackerId == null)
            {
                return;
            }

            DisableMyPlayer();
            // The second argument is true when the attacker id equals the player's own persId.
            KillCamModule.SetDead(attackerId, attackerId == myPlayerManager_.model.persId, isLastHider);
            
            // The HUD policy value starts at one constant and only HIDE_N_SEEK replaces it. The
            // other three listed modes, and any unlisted mode, keep the starting value.
            long currentStatePolicy = 5480960;
            
            if (MultiPlayerDataStorage.gameMode == GameModeTypes.DEATHMATCH) currentStatePolicy = 5480960;
            if (MultiPlayerDataStorage.gameMode == GameModeTypes.TEAM_DEATHMATCH) currentStatePolicy = 5480960;
            if (MultiPlayerDataStorage.gameMode == GameModeTypes.HIDE_N_SEEK) currentStatePolicy = 5480952;
            if (MultiPlayerDataStorage.gameMode == GameModeTypes.SIMPLE_PVP) currentStatePolicy = 5480960;
            
            hudStateSwitcher_.Switch(currentStatePolicy);

            // In HIDE_N_SEEK no force-respawn timer runs, so the kill cam sends no automatic
            // readiness in that mode.
            if (MultiPlayerDataStorage.gameMode != GameModeTypes.HIDE_N_SEEK)
            {
                forceRespawnTimer_.Start();
            }
        }

        /// <summary>
        /// Detaches Died, then stops with an error if the player camera is missing. That early
        /// return skips slot selection, the purchase sync and the splash subscription.
        /// </summary>
        private void GoToLoadout()
        {
            myPlayerManager_.model.Died -= HandlePlayerDeath;

            if (cameraManager_.PlayerCamera == null)
            {
                Log.Error("Some twisted logic event subscriptin or something error!");
                return;
            }

            slotManager_.SelectFirstSlot(true);

            var model = PlayerStatsModel.Clone(myPlayerManager_.model);
            model.SetPosition(new UnityEngine.Vector3(0f, -2.41f, 8.59f), new UnityEngine.Vector3(0f, -145.7596f, 0f), false);
            model.IsDummy = true;
            
            purchasesDataManager_.SendAllPurchases();
            IndianaGameBindings indianaGameBindings = SingletonManager.Get<IndianaGameBindings>();
            // The battle then starts by itself once the splash hides. AutoStartBattle unsubscribes
            // itself, so each subscription fires once.
            indianaGameBindings.SplashHided += AutoStartBattle;
        }

        private void AutoStartBattle()
        {
            IndianaGameBindings indianaGameBindings = SingletonManager.Get<IndianaGameBindings>();
            indianaGameBindings.SplashHided -= AutoStartBattle;
            // Uses the timeout path, so an automatic start is recorded as CombatStartedByTimeout.
            HandleForceRespawnTimerElapsed();
        }

        private void HandleBodyViewUpdated(EvriNex.Actors.PlayerBodyViewUpdatedEventArgs obj)
        {
        }

        private void HandleBackFromPvpButtonClicked()
        {
            string text = "UI_PvpExitConfirmWarning";
            // Leaving PvP does not happen directly here: ExitPvp is handed to
            // DialogWindowManager.AskFor together with the warning text key.
            EvriNex.Splashes.DialogWindowManager.AskFor(text, CraftyMultiplayerEngine.PvpExitLogic.ExitPvp, true);
        }

        /// <summary>
        /// Common ready path for timer expiry and the automatic start. It disables the start button
        /// and stops the timer before recording the timeout start and sending readiness.
        /// </summary>
        private void HandleForceRespawnTimerElapsed()
        {
            LobbyHud.SetActiveStartButton(false);
            forceRespawnTimer_.Stop();
            statisticsDataManager_.CombatStartedByTimeout();
            multiplayerState_.SendReady();
            
        }

        private void HandlePlayerDeath()
        {
            Log.Info("[LoadoutContoller::HandlePlayerDeath] start showing");

            if (myPlayerManager_.model.isLastHider)
            {
                Log.Info("[LoadoutContoller::HandlePlayerDeath] isLastHider");
                SetState(State.LastHiderKillCam);
            }
            else
            {
                Log.Info("[LoadoutContoller::HandlePlayerDeath] KillCam");
                SetState(State.KillCam);
            }
        }

        /// <summary>
        /// While in Game the button sends nothing; it only closes windows, front window first,
        /// until none is open. In any other state it records a click start, stops the timer and
        /// sends readiness.
        /// </summary>
        private void HandleReadyForPvpButtonClicked()
        {
            if (currentState_ == State.Game)
            {
                while (windowsManager_.AnyWindowIsOpen)
                {
                    windowsManager_.ToggleWindow(windowsManager_.FrontWindow, false);
                }
                Log.Error("[LoadoutStateController::HandleReadyForPvpButtonClicked] Already in game");
                return;
            }
            
            statisticsDataManager_.CombatStartedByClick();
            forceRespawnTimer_.Stop();
            Log.Info("[LoadoutStateController::HandleReadyForPvpButtonClicked] Send ready");
            multiplayerState_.SendReady();
        }

        /// <summary>
        /// Moves both the player and the camera to the kill cam pose from the PvP manager, locks
        /// input and narrows the field of view to 45. StartGame later restores the controls and
        /// calls ResetFov.
        /// </summary>
        private void DisableMyPlayer()
        {
            UnityEngine.Vector3 position = pvpManager_.KillCamPosition;
            UnityEngine.Vector3 rotation = pvpManager_.KillCamRotation;

            myPlayerManager_.ResetPlayerPosition(position, rotation, false);
            myPlayerManager_.EnablePlayerControls(false);

            cameraManager_.Transform.position = position;
            cameraManager_.Transform.eulerAngles = rotation;
            cameraManager_.PlayerCamera.fieldOfView = 45;
        }

        private void RespawnPlayerOnStart()
        {
            // Only a dead player is sent back, so a continue click while alive does nothing.
            if (myPlayerManager_.model.IsDead)
            {
                statisticsDataManager_.CombatStartedAuto();
                multiplayerState_.SendReady();
            }
        }

        private void SetGameState()
        {
            SetState(State.Game);
        }

        private void SetLoadoutState()
        {
            SetState(State.Loadout);
        }

        private void StartGame()
        {
            LobbyHud.SetActiveStartButton(true);
            forceRespawnTimer_.Stop();
            pvpManager_.SetPlayerInvisible();
            myPlayerManager_.model.IsDead = false;

            KillCamModule.Hide();
            
            long currentStatePolicy;
            // DEATHMATCH and SIMPLE_PVP share one policy. TEAM_DEATHMATCH picks one of two values
            // by IsHider, and the non-hider value equals HIDE_N_SEEK's. Any other mode gets the
            // default.
            switch (MultiPlayerDataStorage.gameMode)
            {
                case GameModeTypes.DEATHMATCH:
                case GameModeTypes.SIMPLE_PVP:
                    currentStatePolicy = 9216007;
                    break;
                case GameModeTypes.HIDE_N_SEEK:
                    currentStatePolicy = 8691719;
                    break;
                case GameModeTypes.TEAM_DEATHMATCH:
                    currentStatePolicy = (myPlayerManager_.model.IsHider ? 59023365 : 8691719);
                    break;
                default:
                    currentStatePolicy = 8691727;
                    break;
            }

            hudStateSwitcher_.Switch(currentStatePolicy);
            
            
            // A pistol slot is swapped for the previous slot, or for the first slot if
            // SelectPrevSlot returns false.
            if (slotManager_.IsCurrentSlotPistol)
            {
                bool isSlotSelected = slotManager_.SelectPrevSlot();

                if (!isSlotSelected)
                {
                    slotManager_.SelectFirstSlot(true);
                }
            }
            
            myPlayerManager_.EnablePlayerControls(true);
            cameraManager_.ResetFov();
            purchasesDataManager_.SendAllPurchases();
            // Died is attached last, after controls and FOV are restored. Either kill cam
            // transition, Loadout or Dispose removes it again.
            myPlayerManager_.model.Died += HandlePlayerDeath;
        }
    }
}
