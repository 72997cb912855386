/*
 * Adds team-zone behaviour and HUD messages to the PvP base manager. After data loads, it listens
 * for shape enter and exit events. Entering a team delimiter shows an access-denied notification,
 * entering a respawn delimiter resets the player to the last spawn, and leaving a delimiter
 * restores the notification. Stage changes and instance syncs call Refresh, which sets the HUD and
 * safe-fall for the current stage. In battle, Refresh hides both delimiter types and broadcasts a
 * start message. While the splash screen is visible, Refresh is deferred through refreshNeeded,
 * and HandleTimer picks it up later.
 */
#region

using Content;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex;
using EvriNex.ShapeEngine;
using CraftyNetworkEngine;
using RemoteData;
using UnityEngine;
using static Content.ContentMap;

#endregion

namespace Game.Server
{
    public class TeamPVPManager : IndianaPvpManager
    {
        #region Managers

        private InputObserver inputObserver_;
        private ShapeManager shapeManager_;

        #endregion

        /// <summary>
        /// Set when Refresh is called during the splash screen; HandleTimer clears it and reruns
        /// Refresh once the splash is gone.
        /// </summary>
        private bool refreshNeeded;
        /// <summary>
        /// Holds the last broadcast battle message so the same text is not repeated. Any shape
        /// enter or exit clears it, which allows the next identical message to be broadcast again.
        /// </summary>
        private string lastMessageText;

        public override void OnDataLoaded()
        {
            base.OnDataLoaded();

            SingletonManager.Get(out inputObserver_);
            SingletonManager.Get(out shapeManager_);

            inputObserver_.ShapeInteraction.InteractiveShapeEnter += OnInteractiveShapeEnter;
            inputObserver_.ShapeInteraction.InteractiveShapeExit += OnInteractiveShapeExit;
        }

        /// <summary>
        /// inputObserver_ is assigned only in OnDataLoaded, so unsubscribing here relies on that
        /// having run.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            inputObserver_.ShapeInteraction.InteractiveShapeEnter -= OnInteractiveShapeEnter;
            inputObserver_.ShapeInteraction.InteractiveShapeExit -= OnInteractiveShapeExit;
        }

        private void OnInteractiveShapeEnter(object sender, ShapeEventArgs shapeEventArgs)
        {
            lastMessageText = string.Empty;
            if (shapeEventArgs.Shape.IslandObject.type_id == GameConstants.TEAM_DELIMITER)
            {
                // Notification only
                SetNotificationText(Localisations.Get("UI_Message_Access_Denied"), false);
            }
            // This check is independent of the one above, so one shape can trigger both checks if
            // the type ids coincide.
            if (shapeEventArgs.Shape.IslandObject.type_id == GameConstants.TEAM_DELIMITER_RESPAWN)
                myPlayerManager_.entity.Controller.ResetToLastSpawn();
        }

        private void OnInteractiveShapeExit(object sender, ShapeEventArgs shapeEventArgs)
        {
            lastMessageText = string.Empty;
            if (shapeEventArgs.Shape.IslandObject.type_id == GameConstants.TEAM_DELIMITER)
                RestoreNotification();
        }

        protected override void HandleTimer()
        {
            // The timer does nothing during the splash screen, so a pending refresh waits until
            // the splash is hidden.
            if (DataStorage.splashScreenVisible)
                return;

            if (refreshNeeded)
            {
                refreshNeeded = false;
                Refresh();
            }

            // The waiting stage shows the idle countdown, building defers to the base timer, and
            // closed shows the instance duration with no seconds count (-1).
            if (currentStage == PVPStageConstants.PVP_STAGE_IDLE)
                SetRemainingTime(idleStageDuration, true);
            else if (currentStage == PVPStageConstants.PVP_STAGE_BATTLE)
            {
                // The notification is cleared on every battle tick before the base timer logic
                // runs.
                SetNotificationText(string.Empty);
                base.HandleTimer();
            }
            else if (currentStage == PVPStageConstants.PVP_STAGE_NO_PLAYERS)
                SetScoreTime(TimeUtils.ToNormalView(instanceDuration_), intTime: -1);
        }

        /// <summary>
        /// isResync only suppresses the battle broadcast; HUD clearing and shape toggling still
        /// happen.
        /// </summary>
        private void Refresh(bool isResync = false)
        {
            if (DataStorage.splashScreenVisible)
            {
                refreshNeeded = true;
                return;
            }

            if (currentStage == PVPStageConstants.PVP_STAGE_NO_PLAYERS)
            {
                ClearHud();
                SetNotificationText(Localisations.Get("UI_Message_Too_Few_Players"), new Vector3(255, 216, 0));
                if (DataStorage.splashScreenVisible)
                    SetNotificationText(string.Empty, false);
                myPlayerManager_.entity.Controller.AllowSafeFall = true;
            }
            if (currentStage == PVPStageConstants.PVP_STAGE_IDLE)
            {
                ClearHud();
                SetNotificationText(Localisations.Get("UI_Message_Build_Smth"));
                if (DataStorage.splashScreenVisible)
                    SetNotificationText(string.Empty, false);
                myPlayerManager_.entity.Controller.AllowSafeFall = true;
            }

            if (currentStage == PVPStageConstants.PVP_STAGE_BATTLE)
            {
                ClearHud();
                SetNotificationText(string.Empty);
                
                // Battle hides both delimiter shape types and turns safe fall off; the idle and
                // no-players stages turn safe fall on.
                shapeManager_.SetActiveShapesByType(GameConstants.TEAM_DELIMITER, false);
                shapeManager_.SetActiveShapesByType(GameConstants.TEAM_DELIMITER_RESPAWN, false);
                myPlayerManager_.entity.Controller.AllowSafeFall = false;

                var hasBuilders = false;
                CommonIslandsEntries island;

                // hasBuilders is bit 1 of the island flags as BitMath.GetBit reads it. An unknown
                // island keeps it false, which selects the WithoutBuild texts.
                if (ContentMap.CommonIslands.TryGetValue(MultiPlayerDataStorage.islandId, out island))
                    hasBuilders = BitMath.GetBit(island.flags, 1);

                var message = string.Empty;
                var state = SingletonManager.Get<SolleTo.GameStates.GameState>();
                // CapturePointPVP gets the capture-point text; every other game state type gets
                // the generic battle-start text.
                switch (state.type)
                {
                    case GameStateType.CapturePointPVP:
                        message = Localisations.Get(hasBuilders
                            ? "UI_Message_Capture_Point_Starts_Soon"
                            : "UI_Message_Capture_Point_Starts_Soon_WithoutBuild");
                        break;

                    default:
                        message = Localisations.Get(hasBuilders
                            ? "Battle_Messages_BattleStarted"
                            : "Battle_Messages_BattleStarted_WithoutBuild");
                        break;
                }

                // The same message text twice in a row, with no shape event in between, is
                // broadcast only once.
                if (IsAvailableToShow(message) && !isResync)
                {
                    MessageBroadcaster.ReportInfo(message);
                    lastMessageText = message;
                }
            }
        }

        private bool IsAvailableToShow(string messageText)
        {
            return lastMessageText != messageText;
        }

        /// <summary>
        /// A resync passes true so rejoining an ongoing battle refreshes the HUD without
        /// rebroadcasting the start message.
        /// </summary>
        protected override void SyncInstanceReceived()
	    {
            Refresh(true);
	    }

        protected override void StageChanged()
        {
            Refresh();
        }
    }
}
