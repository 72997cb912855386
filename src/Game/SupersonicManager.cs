/*
 * Wraps the IronSource ad SDK for rewarded videos and interstitials. Init chooses the app key by
 * platform; ManualInit, which runs its body once, sets the user id, subscribes to application
 * pause and SDK ad events, and then initializes the SDK with both ad units. ShowAd prefers a
 * rewarded video and falls back to an interstitial. Listeners raise RewardedShown when a rewarded
 * video grants its reward or an interstitial closes, and RewardedFailed when a rewarded video
 * fails to show.
 */
using System;
using Extensions;
using UnityEngine;
using EvriNex;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using CraftyNetworkEngine;
using Game.GameStates;
using Game.Gui;

namespace Game
{
    public class SupersonicManager : PermanentSingleton
    {
        #region Inner
        /// <summary>
        /// Raised for a completed rewarded video and also for a closed interstitial, so subscribers
        /// treat both as a shown ad.
        /// </summary>
        public event Action RewardedShown;
        public event Action RewardedFailed;
        #endregion Inner

        private SolleTo.Infrastructure.UnityEvent _unityEvent;

        private string _appKey;

        private bool _isInit;


        public override void Init()
        {
            // Editor builds assign no app key; device builds pick it by platform.
            if (!CompileConstants.EDITOR)
            {
                if (CompileConstants.ANDROID)
                {
                    _appKey = "YOUR_ANDROID_APP_KEY";
                }
                else if (CompileConstants.IOS)
                {
                    _appKey = "YOUR_IOS_APP_KEY";
                }
            }
        }

        public override void OnDataLoaded()
        {

        }

        public void ManualInit()
        {
            // The flag is set before the steps below, so later calls return here even if an
            // earlier call stopped partway.
            if (_isInit)
            {
                return;
            }
            _isInit = true;

            // Runs before the SDK is initialized so the user id is already set when it starts.
            PreInit();

            SubscribeEvents();

            IronSource.Agent.init(_appKey, new string[] { IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL });
        }

        private void PreInit()
        {
            var user = PersistanceManager.Get<PersistanceUserData>();
            var userid = user.userId;

            // A missing or empty user id is simply not passed to the SDK.
            if (!string.IsNullOrEmpty(userid))
            {
                IronSource.Agent.setUserId(userid);
            }
        }

        /// <summary>
        /// The visibility change is queued as a task on QueueManager rather than applied now; the
        /// camera manager is looked up at call time and captured by the task, with this instance
        /// passed to SetVisiblePlease.
        /// </summary>
        private void TurnCamera(bool on)
        {
            SolleTo.Infrastructure.CameraManager cameraManager;
            SingletonManager.Get<SolleTo.Infrastructure.CameraManager>(out cameraManager);

            SolleTo.Infrastructure.QueueManager queueManager;
            SingletonManager.Get<SolleTo.Infrastructure.QueueManager>(out queueManager);
            queueManager.AddTask(() => {
                cameraManager.SetVisiblePlease(this, on);
            });
        }

        public void ShowAd()
        {
            // When neither ad is ready nothing is shown and no event is raised, though the
            // interstitial check requests a load for a later attempt.
            if (IsVideoLoaded())
            {
                ShowVideo();
            }
            else if (IsInterstitialLoaded())
            {
                ShowInterstitial();
            }
        }

        public bool IsVideoLoaded()
        {
            return IronSource.Agent.isRewardedVideoAvailable();
        }

        public void ShowVideo()
        {
            IronSource.Agent.showRewardedVideo();
        }


        public bool IsInterstitialLoaded()
        {
            // Checking also has a side effect: when no interstitial is ready a load is requested,
            // while the returned value is still the answer from before that request.
            var val = IronSource.Agent.isInterstitialReady();
            if (!val)
            {
                IronSource.Agent.loadInterstitial();
            }
            return val;
        }

        public void ShowInterstitial()
        {
            IronSource.Agent.showInterstitial();
        }


        private void SubscribeEvents()
        {
            SingletonManager.Get<SolleTo.Infrastructure.UnityEvent>(out _unityEvent);
            _unityEvent.Subscribe(SolleTo.Infrastructure.UnityEventType.ApplicationPause, OnApplicationPause);

            IronSourceEvents.onRewardedVideoAdOpenedEvent += OnRewardedVideoAdOpenedEvent;
            IronSourceEvents.onRewardedVideoAdClosedEvent += OnRewardedVideoAdClosedEvent;
            IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewardedVideoAdRewardedEvent;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent += OnRewardedVideoAdShowFailedEvent;
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += OnRewardedVideoAvailabilityChangedEvent;

            IronSourceEvents.onInterstitialAdOpenedEvent += OnInterstitialAdOpenedEvent;
            IronSourceEvents.onInterstitialAdClosedEvent += OnInterstitialAdClosedEvent;
            IronSourceEvents.onInterstitialAdLoadFailedEvent += OnInterstitialAdLoadFailedEvent;
        }

        private void OnApplicationPause()
        {
            Log.Info("SupersonicManager > OnApplicationPause: " + _unityEvent.Paused);
            // Forwards the pause state kept by the UnityEvent singleton to the SDK.
            IronSource.Agent.onApplicationPause(_unityEvent.Paused);
        }


        #region Rewarded listeners
        private void OnRewardedVideoAdOpenedEvent()
        {
            Log.Info("SupersonicManager > Rewarded video is opened");
        }

        private void OnRewardedVideoAdClosedEvent()
        {
            Log.Info("SupersonicManager > Rewarded video is closed");
        }

        private void OnRewardedVideoAdRewardedEvent(IronSourcePlacement obj)
        {
            Log.Info("SupersonicManager > Rewarded video is complete for reward");
            RewardedShown.SafeInvoke();
        }

        private void OnRewardedVideoAdShowFailedEvent(IronSourceError obj)
        {
            Log.Info("SupersonicManager > Rewarded video is FAILED to load/shown");
            RewardedFailed.SafeInvoke();
        }

        private void OnRewardedVideoAvailabilityChangedEvent(bool obj)
        {
            Log.Info("SupersonicManager > Rewarded video available is: " + obj);
        }
        #endregion Rewarded listeners


        #region Interstitial listeners
        private void OnInterstitialAdOpenedEvent()
        {
            Log.Info("SupersonicManager > Interstitial is opened");
        }

        private void OnInterstitialAdClosedEvent()
        {
            Log.Info("SupersonicManager > Interstitial is closed");
            // A closed interstitial counts as a shown ad, and the next interstitial is requested
            // right away so one may be ready for the next ShowAd.
            RewardedShown.SafeInvoke();
            IronSource.Agent.loadInterstitial();
        }

        private void OnInterstitialAdLoadFailedEvent(IronSourceError obj)
        {
            // Only the error code is logged; no event is raised, so subscribers are not told about
            // interstitial load failures.
            Log.Info("SupersonicManager > Interstitial is load failed: " + obj.getErrorCode());
        }
        #endregion Interstitial listeners
    }
}
