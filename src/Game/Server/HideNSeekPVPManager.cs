/*
 * Drives the per-second HUD for a hide-and-seek match. Island settings supply separate hide and
 * seek durations. On each timer tick the code picks a countdown and a localized notification from
 * the current stage and the local player's side. Stages other than idle, hide and seek fall
 * through to the inherited timer handling.
 */
namespace Game.Server
{
    public class HideNSeekPVPManager : TeamPVPManager
    {
        /// <summary>
        /// Stage codes compared with currentStage; any other code is passed to the inherited timer
        /// handling.
        /// </summary>
        private const int STAGE_IDLE = 0;
        private const int STAGE_HIDE = 2;
        private const int STAGE_SEEK = 3;

        /// <summary>
        /// Side codes compared with the local player's model.Side; any other side gets the waiting
        /// message.
        /// </summary>
        private const int SIDE_HIDERS = 3;
        private const int SIDE_SEEKERS = 4;

        private int hideStageDuration_;
        private int seekStageDuration_;

        public HideNSeekPVPManager()
        {
        }

        public override void Init()
        {
            base.Init();
            // Set on the local player's model after base initialisation has run.
            myPlayerManager_.model.allowSpawnReport = true;
        }

        public override void SetInstanceData(global::Content.CommonIslandsEntries island)
        {
            // Both durations are stored before the base call, so they are in place alongside the
            // rest of the island data.
            hideStageDuration_ = island.hide_timeout;
            seekStageDuration_ = island.seek_timeout;
            base.SetInstanceData(island);
        }

        protected override void HandleTimer()
        {
            if (currentStage == STAGE_HIDE)
            {
                ClearHud();
                // The hide countdown runs with tickTimer off; hiders are told to hide while
                // seekers wait.
                SetRemainingTime(hideStageDuration_, false, true);

                if (myPlayerManager_.model.Side == SIDE_HIDERS)
                {
                    SetNotificationText(Localisations.Get("UI_HNS_Hide"));
                }
                else if (myPlayerManager_.model.Side == SIDE_SEEKERS)
                {
                    SetNotificationText(Localisations.Get("UI_HNS_Wait"));
                }
                else
                {
                    SetNotificationText(Localisations.Get("UI_HNS_Wait"));
                }
            }
            else if (currentStage == STAGE_SEEK)
            {
                ClearHud();
                // The seek countdown passes true for tickTimer, unlike the hide stage.
                SetRemainingTime(seekStageDuration_, true, true);

                if (myPlayerManager_.model.Side == SIDE_HIDERS)
                {
                    SetNotificationText(Localisations.Get("UI_HNS_Be_Quiet"));
                }
                else if (myPlayerManager_.model.Side == SIDE_SEEKERS)
                {
                    string text = Localisations.Get("UI_HNS_Seek");
                    // The seekers' text gets the current hidersCount; for example, a count of 4
                    // turns %count% into 4.
                    text = text.Replace("%count%", DataStorage.hidersCount.ToString());
                    SetNotificationText(text);
                }
                else
                {
                    SetNotificationText(Localisations.Get("UI_HNS_Wait"));
                }
            }
            else if (currentStage == STAGE_IDLE)
            {
                ClearHud();
                SetRemainingTime(idleStageDuration, false, true);
                SetNotificationText(Localisations.Get("UI_HNS_Starting"));
            }
            else
            {
                // Only unknown stages reach the base handler, so idle, hide and seek ticks skip
                // its per-tick work.
                base.HandleTimer();
            }
        }
    }
}
