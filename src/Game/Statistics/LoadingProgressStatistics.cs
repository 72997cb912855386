/*
 * Sends loading-progress events only from the instance whose Init first sees
 * DataStorage.initialLoad set. It offsets ids by 100 when the statistics saver says this is not
 * the first load. LoadingProgressEventId holds the base ids that callers pass in.
 */
using SolleTo.Infrastructure;

namespace Game.Statistics
{
    public class LoadingProgressEventId
    {
        public const int ENTER_INIT = 1;
        public const int ENTER_LOGIC_LOADED = 2;

        public const int VOXEL_ROOM_INIT = 3;
        public const int TUTORIAL_MANAGER_CTR = 4;
        public const int VOXEL_ROOM_START_QUEUE = 5;
        public const int LOAD_ALL_GRAPHICS = 6;
        public const int VOXEL_ROOM_CLEAR = 7;

        public const int VOXEL_ENGINE_LOADED = 31;
        public const int GUI_ATLAS_LOADED = 32;
        public const int ANIMATIONS_LOADED = 33;
        public const int HUD_LOADED = 34;

        public const int AUTH_STARTED = 35;
        public const int AUTH_COMPLETED = 36;
    }
}

namespace Game.Statistics
{
    public class LoadingProgressStatistics : ProgressStatistics
    {
        #region Members
        private StatisticsDataSaver statisticsDataSaver_;

        private bool isInitialLoad_;
        #endregion Members

        #region Methods - unity
        public override void Init()
        {
            base.Init();

            // The flag is cleared at once, so only this Init sees it set; instances created later
            // report nothing.
            if (DataStorage.initialLoad)
            {
                DataStorage.initialLoad = false;
                isInitialLoad_ = true;
            }
            else
            {
                isInitialLoad_ = false;
            }

            SingletonManager.Get(out statisticsDataSaver_);
        }
        #endregion Methods - unity

        #region Methods
        public void Report(int progressId, bool sendDelay = false)
        {
            if (isInitialLoad_ == false)
            {
                return;
            }

            if (statisticsDataSaver_.IsFirstLoad == false)
            {
                // Keeps loads that are not the first separate from first loads; for example,
                // AUTH_STARTED (35) is sent as 135. The shifted id then still goes through the
                // base class's once-per-id check.
                progressId += 100;
            }

            Send(progressId, sendDelay);
        }
        #endregion Methods
    }
}
