using System;
using SolleTo.Infrastructure;
using CraftyNetworkEngine.Broad;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Rewarded and non-rewarded ads through SupersonicManager. A rewarded video watched to the end
    /// raises AdsWached and asks the server for the reward; its answer raises AdRewardReceived.
    /// After a rewarded video the next one waits RewardedAdPause seconds.
    /// </summary>
    public class AdsManager : Singleton
    {
        private const int RewardedAdPause = 300;
        private const string LastRewardedAdKey = "ads_last_rewarded";

        public event Action AdsWached;
        public event Action AdRewardReceived;

        private SupersonicManager supersonicManager_;
        private HttpSessionOnline httpSessionOnline_;
        private Action nonRewardedCallback_;

        public override void Init()
        {
            SingletonManager.Get(out supersonicManager_);
            SingletonManager.TryGet(out httpSessionOnline_);
            supersonicManager_.RewardedShown += HandleShown;
            supersonicManager_.RewardedFailed += HandleFailed;
            if (httpSessionOnline_ != null)
            {
                httpSessionOnline_.AdRewardResponseReceived += HandleAdRewardResponse;
            }
        }

        public override void Dispose()
        {
            supersonicManager_.RewardedShown -= HandleShown;
            supersonicManager_.RewardedFailed -= HandleFailed;
            if (httpSessionOnline_ != null)
            {
                httpSessionOnline_.AdRewardResponseReceived -= HandleAdRewardResponse;
            }
        }

        public bool IsAdAvailable()
        {
            return supersonicManager_.IsVideoLoaded();
        }

        public bool IsAvailableByTime()
        {
            return GetTimeLeft() <= 0;
        }

        /// <summary>
        /// Seconds until the next rewarded video may be shown.
        /// </summary>
        public int GetTimeLeft()
        {
            int last = PlayerPrefs.GetInt(LastRewardedAdKey, 0);
            return Math.Max(0, last + RewardedAdPause - (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        }

        public void TryShowAd()
        {
            if (!IsAvailableByTime() || !IsAdAvailable())
            {
                Log.Info("AdsManager::TryShowAd > no ad to show");
                return;
            }
            nonRewardedCallback_ = null;
            supersonicManager_.ShowVideo();
        }

        /// <summary>
        /// Shows an interstitial when one is ready; the callback runs when it closes, or at once
        /// when there is none.
        /// </summary>
        public void TryShowNonRewardedAd(Action callback)
        {
            if (!supersonicManager_.IsInterstitialLoaded())
            {
                callback?.Invoke();
                return;
            }
            nonRewardedCallback_ = callback ?? (() => { });
            supersonicManager_.ShowInterstitial();
        }

        private void HandleShown()
        {
            if (nonRewardedCallback_ != null)
            {
                Action callback = nonRewardedCallback_;
                nonRewardedCallback_ = null;
                callback();
                return;
            }
            PlayerPrefs.SetInt(LastRewardedAdKey, (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            AdsWached?.Invoke();
            httpSessionOnline_?.SendAdReward();
        }

        private void HandleFailed()
        {
            Log.Info("AdsManager > the ad was not shown");
        }

        private void HandleAdRewardResponse(CraftyNetworkEngine.RemoteMessageEventArgs args)
        {
            AdRewardReceived?.Invoke();
        }
    }
}
