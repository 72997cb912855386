/*
 * Sends analytics events to AppsFlyer. Init picks the app key by platform, and editor builds leave
 * it as an empty string. OnDataLoaded then runs InitAppsFlyer, which starts the SDK, fetches
 * StatisticsManager and registers this object as an aggregator. PurchaseEvent does nothing until
 * that whole sequence succeeds. SendEvent uses the StatisticsManager fetched during
 * initialization, so it depends on InitAppsFlyer having reached that step.
 */
#region

using System;
using System.Collections.Generic;
using SolleTo.Utils;
using UnityEngine;

#endregion


namespace Game
{
    public class AppsFlyerManager : PermanentSingleton, IStatistic
    {
        #region Constants

        //подставляем app key из AppsFlyer
        private const string appKeyIOS = "YOUR_APPSFLYER_DEV_KEY";
        private const string appKeyAndoird = "YOUR_APPSFLYER_DEV_KEY";

        #endregion Constants

        #region Fields

        /// <summary>
        /// Set only after every step in the try block of InitAppsFlyer succeeds; PurchaseEvent is
        /// gated on it.
        /// </summary>
        private bool _inited;
        private string _appKey = string.Empty;
        private StatisticsManager _statisticsManager;

        #endregion Fields

        #region Init, Set

        public override void Init()
        {
            #region UNITY_ANDROID || UNITY_IOS

            // Editor builds skip key selection. If both platform flags were set, Android would win
            // because it is checked first.
            if (!CompileConstants.EDITOR)
            {
                if (CompileConstants.ANDROID)
                {
                    _appKey = appKeyAndoird;
                }
                else if (CompileConstants.IOS)
                {
                    _appKey = appKeyIOS;
                }
            }

            #endregion UNITY_ANDROID || UNITY_IOS
        }

        public override void OnDataLoaded()
        {
            InitAppsFlyer();
        }

        private void InitAppsFlyer()
        {
            Log.Info($"[AppsFlyerManager::InitAppsFlyer] Start");

            // Registration with StatisticsManager is inside the try block, so an exception from
            // setAppID or init skips registration and leaves _inited false.
            try
            {
                AppsFlyer.setAppID("YOUR_APPSFLYER_APP_ID");
                AppsFlyer.init(_appKey);

                SingletonManager.Get(out _statisticsManager);
                _statisticsManager.RegisterAggregator(this);
            }
            catch (Exception ex)
            {
                Log.Info("[AppsFlyerManager::InitAppsFlyer] ERROR!!! Message: {0}", ex.Message);
                // Returning here skips setting _inited and skips the Complete log.
                return;
            }

            _inited = true;

            Log.Info("[AppsFlyerManager::InitAppsFlyer] Complete");
        }

        #endregion Init, Set
        public void PurchaseEvent(string inapp, float price, string currency, float money)
        {
            if (!_inited)
            {
                return;
            }

            // af_revenue carries the price, af_money carries the separate money amount, and the
            // quantity is fixed at one. float.ToString() formats with the current culture, so 1.5
            // may be sent as "1,5" on some locales.
            string eventType = "af_purchase";
            Dictionary<string, string> eventData = new Dictionary<string, string>();
            eventData.Add("af_currency", currency);
            eventData.Add("af_revenue", price.ToString());
            eventData.Add("af_quantity", "1");
            eventData.Add("af_inapp", inapp);
            eventData.Add("af_money", money.ToString());
            AppsFlyer.trackRichEvent (eventType, eventData);

            Log.Info("[AppsFlyerManager::PurchaseEvent] inapp: {0}, price: {1}, money: {2}, currency: {3}", inapp, price, money, currency);
        }

        #region IStatistic

        public void SendEvent(string eventName, Dictionary<string, object> eventParams = null, float? eventValue = null)
        {
            // Parameters are converted before the name check, so the conversion also happens for
            // bank events that end up not being sent.
            var paramString = _statisticsManager.ConvertParams(eventParams);

            if (!String.IsNullOrEmpty(eventName) && eventName.Contains("af_bank_purchase"))
            {
                // && binds tighter than ||, so bank purchase events are sent only when the
                // test-version and admin flags agree: a test build with an admin, or a release
                // build with a non-admin. A test build with a non-admin user drops the event.
                if (ServerUrlRouter.IsTestVersion && DataStorage.isAdmin || !ServerUrlRouter.IsTestVersion && !DataStorage.isAdmin)
                {
                    AppsFlyer.trackRichEvent(eventName, paramString);
                    Log.Info("[AppsFlyerManager::SendEvent] eventName: {0} {1}", eventName, _statisticsManager.ParamsToString(paramString));
                }
            }
            else
            {
                AppsFlyer.trackRichEvent(eventName, paramString);
                Log.Info("[AppsFlyerManager::SendEvent] eventName: {0} {1}", eventName, _statisticsManager.ParamsToString(paramString));
            }
        }

        #endregion IStatistic

    }
}
