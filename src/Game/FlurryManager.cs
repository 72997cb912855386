/*
 * Starts a Flurry analytics session and forwards events to it, but only in non-test builds.
 * Initialization optionally tags the session with the player's UDID, starts the session with a
 * platform key, and registers this object with StatisticsManager. Any exception during these steps
 * is logged, and registration is skipped if an earlier step throws.
 */
#region

using System;
using System.Collections.Generic;

#endregion


namespace Game
{
    public class FlurryManager : PermanentSingleton, IStatistic
    {
        #region Constants

        private const string IOSApiKey = "YOUR_FLURRY_IOS_API_KEY";
        private const string AndroidApiKey = "YOUR_FLURRY_ANDROID_API_KEY";

        #endregion Constants

        #region Fields

        private StatisticsManager _statisticsManager;
        private PlayerDataManager _playerDataManager;

        #endregion Fields

        #region Init, Set

        public override void OnDataLoaded()
        {
            // In test builds no session starts and this object is never registered, so
            // _statisticsManager stays null.
            if (ServerUrlRouter.IsTestVersion)
                return;

            InitFlurry();
        }

        private void InitFlurry()
        {
            try
            {
                #region UNITY_ANDROID || UNITY_IOS

                // TryGet means that a missing PlayerDataManager or an empty UDID only skips
                // setting the user id; the session still starts.
                if (SingletonManager.TryGet(out _playerDataManager) && !String.IsNullOrEmpty(_playerDataManager.UDID))
                {
                    Prime31.FlurryAnalytics.setUserID(_playerDataManager.UDID);
                    Log.Info("FlurryManager::InitFlurry > set userId (udid): {0}", _playerDataManager.UDID);
                }

                // Every platform that is not iOS receives the Android key.
                Prime31.FlurryAnalytics.startSession(CompileConstants.IOS ? IOSApiKey : AndroidApiKey, false);

                SingletonManager.Get(out _statisticsManager);
                _statisticsManager.RegisterAggregator(this);

                Log.Info("FlurryManager::InitFlurry > init");

                #endregion UNITY_ANDROID || UNITY_IOS
            }
            catch (Exception ex)
            {
                Log.Info("FlurryManager::InitFlurry > failed - {0}", ex.Message);
            }
        }
        #endregion Init, Set

        #region IStatistic

        public void SendEvent(string eventName, Dictionary<string, object> eventParams = null, float? eventValue = null)
        {
            // Event parameters go through StatisticsManager.ConvertParams before they reach
            // logEvent.
            var paramString = _statisticsManager.ConvertParams(eventParams);
            Prime31.FlurryAnalytics.logEvent(eventName, paramString);
        }

        #endregion IStatistic
    }
}
