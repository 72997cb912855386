/*
 * Counts anti-cheat detections in a persisted user stat and acts on them from a periodic check.
 * Once data is loaded it starts the obscured-value detector, whose callback increments and saves
 * monkeyDetectCount, and it subscribes to Update, where a countdown calls CheckMonkey every 15
 * seconds. CheckMonkey handles a positive count by resetting and saving it, then stops the
 * periodic checks and, if an online HTTP session is registered, asks it to send a user validation.
 */
using System;
using System.Security.Cryptography;
using SolleTo.Infrastructure;
using CraftyNetworkEngine;
using CraftyNetworkEngine.Broad;

using CodeStage.AntiCheat.Detectors;
using UnityEngine.Events;

public class AntiCheatController : PermanentSingleton
{
    /// <summary>
    /// Seconds between checks; at about 60 frames per second the countdown reaches zero after
    /// roughly 900 frames.
    /// </summary>
    const float time = 15;
    float _time = time;
    PersistanceUserStat _userStat;
    SolleTo.Infrastructure.PermanentUnityEvent _unityEvent;
    CraftyNetworkEngine.Broad.HttpSessionOnline _onlineSession;

    public override void OnDataLoaded()
    {
        Log.Info("AntiCheatController::OnDataLoaded");
        PersistanceManager.Get<PersistanceUserStat>(out _userStat);
        SingletonManager.Get<SolleTo.Infrastructure.PermanentUnityEvent>(out _unityEvent);
        _unityEvent.Subscribe(SolleTo.Infrastructure.UnityEventType.Update, OnUnityUpdate);

        InitDetectors();
    }

    void InitDetectors()
    {
        ObscuredCheatingDetector.StartDetection(OnObscuredCheatingDetected);
    }

    public override void Dispose()
    {
        if (_unityEvent != null)
        {
            _unityEvent.Unsubscribe(SolleTo.Infrastructure.UnityEventType.Update, OnUnityUpdate);
        }
    }

    void CheckMonkey()
    {
        if (_userStat == null)
        {
            return;
        }
        // Because the count is persisted, a detection saved in an earlier run is also handled at
        // the first check after loading.
        if (_userStat.monkeyDetectCount > 0)
        {
            Log.Info("AntiCheatController::CheckMonkey > IS MONKEY!");
            _userStat.monkeyDetectCount = 0;
            PersistanceManager.Save(_userStat);
            if (_unityEvent == null)
            {
                return;
            }
            _unityEvent.Unsubscribe(SolleTo.Infrastructure.UnityEventType.Update, OnUnityUpdate);
            if (SingletonManager.TryGet<HttpSessionOnline>(out _onlineSession))
            {
                _onlineSession.SendUserValidate();
            }
        }
    }

    void OnUnityUpdate()
    {
        _time -= UnityEngine.Time.deltaTime;
        if (_time <= 0)
        {
            CheckMonkey();
            _time = time;
        }
    }

    void OnObscuredCheatingDetected()
    {
        Log.Info("AntiCheatController::OnObscuredCheatingDetected > Hello from Big Brother!");
        _userStat.monkeyDetectCount++;
        PersistanceManager.Save(_userStat);
    }
}
