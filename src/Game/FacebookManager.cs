/*
 * Forwards purchases and app events to the Facebook SDK. OnDataLoaded starts FB.Init only if the
 * SDK is not yet initialized, and in that same branch registers this object with
 * StatisticsManager. The init callback activates the app. PurchaseEvent checks FB.IsInitialized
 * before logging, while SendEvent passes calls straight through.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;

namespace Game
{
    public sealed class FacebookManager : PermanentSingleton, IStatistic
    {
        private StatisticsManager _statisticsManager;

        #region Init, Set

        public override void OnDataLoaded()
        {
            InitFacebook();
        }

        private void InitFacebook()
        {
            Log.Info($"[FacebookManager::InitFacebook] Start");
            try
            {
                // Registration lives in this branch, so if the SDK was already initialized
                // elsewhere, this manager is never registered as an aggregator.
                if (!FB.IsInitialized)
                {
                    // FB.Init reports completion through its callback, so the Complete log below
                    // only means that initialization was requested.
                    FB.Init(OnFacebookInited);

                    SingletonManager.Get(out _statisticsManager);
                    _statisticsManager.RegisterAggregator(this);

                    Log.Info($"[FacebookManager::InitFacebook] Complete");
                }
                else
                {
                    Log.Info($"[FacebookManager::InitFacebook] facebook already inited");
                }
            }
            catch (Exception ex)
            {
                Log.Info("[FacebookManager::InitFacebook] ERROR!!! Message: {0}", ex.Message);
            }
        }

        private void OnFacebookInited()
        {
            FB.ActivateApp();
            Log.Info($"[FacebookManager::OnFacebookInited] Facebook init complete");
        }

        #endregion Init, Set
        #region IStatistic

        /// <summary>
        /// Unlike the AppsFlyer version, money comes before currency in the parameter list, so
        /// callers must pass the arguments in this order.
        /// </summary>
        public void PurchaseEvent(string inapp, float price, float money, string currency)
        {
            if (!FB.IsInitialized)
            {
                Log.Info($"[FacebookManager::PurchaseEvent] Facebook doesn't init!");
                return;
            }

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["inapp"] = inapp;
            // Money is sent as a string parameter, while price is passed to LogPurchase as the
            // purchase amount.
            parameters["money"] = money.ToString();

            FB.LogPurchase(price,
                           currency,
                           parameters);

            Log.Info("[FacebookManager::PurchaseEvent] inapp: {0}, price: {1}, money: {2}, currency: {3}", inapp, price, money, currency);
        }

        public void SendEvent(string eventName, Dictionary<string, object> eventParams = null, float? eventValue = null)
        {
            // This method has no initialization check, unlike PurchaseEvent.
            FB.LogAppEvent(eventName, eventValue, eventParams);
        }

        #endregion IStatistic

    }
}
