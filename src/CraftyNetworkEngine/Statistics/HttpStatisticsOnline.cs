/*
 * Collects statistics events and posts them in batches to StatisticsServerUrl. Each event is
 * queued first, then sent together with anything already pending, unless the caller asks for a
 * delay or the device reports no network. Queued events are flushed when the SingletonManager
 * reports the LogicLoaded phase. The auth object is looked up lazily on the first send, and its
 * LoginUpdated event keeps the user id current. Init must run before SendEventCommand, because
 * that method reads the time and content managers.
 */
using System;
using System.Collections.Generic;
using SolleTo;
using SolleTo.Content;
using SolleTo.Infrastructure;
using EvriNex.Managers;
using CraftyNetworkEngine.Statistics;
using RemoteData.Auth;
using RemoteData.Statistics;
using UnityEngine;

namespace CraftyNetworkEngine.Statistics
{
  public class HttpStatisticsOnline : HttpOnlineManagerApi
  {
    private       BaseDataManager             dataManager_;
    private       ContentManager              contentManager_;
    private       TimeManager                 timeManager_;
    /// <summary>
    /// Stays null until a send finds it, and any failed lookup is retried on the next send.
    /// </summary>
    private       IAuthOnline                 _authOnline;
    /// <summary>
    /// Pending events, filled by SendEventCommand and cleared after each batch is handed to
    /// SendEventsCommand.
    /// </summary>
    List<StatEventCommand> currentEvents_;


    /// <summary>
    /// Stays 0 until an auth object is found, then is refreshed on every LoginUpdated.
    /// </summary>
    private int _userId;

    public string StatisticsServerUrl;

    public override bool AllowReinitialization
    {
      get { return true; }
    }

    public HttpStatisticsOnline()
    {
      currentEvents_ = new List<StatEventCommand>();
      // Subscribed at construction so that events queued before LogicLoaded are sent once that
      // phase completes.
      SingletonManager.PhaseCompleted += OnPhaseCompleted;
    }

    public override void Init()
    {
      base.Init();

      SingletonManager.Get(out dataManager_);
      SingletonManager.Get(out contentManager_);
      SingletonManager.Get(out timeManager_);
    }

    public override void Dispose()
    {
      // The null check covers the case where no send ever found the auth object.
      if (_authOnline != null)
        _authOnline.LoginUpdated -= AuthOnlineOnLoginUpdated;
    }

    void AuthOnlineOnLoginUpdated()
    {
      _userId = _authOnline.UserId;
    }

    void OnPhaseCompleted(SingletonManagerCore.SingletonPhase phase)
    {
      if (phase == SingletonManagerCore.SingletonPhase.LogicLoaded)
      {
        if (currentEvents_.Count > 0)
        {
          SendEventsCommand(currentEvents_.ToArray());
          currentEvents_.Clear();
        }
      }
    }
    public void SendEventCommand(int eventId, bool sendDelayed = false)
    {
      StatEventCommand eventCommand = new StatEventCommand(
        timeManager_.CurrentTimestamp,
        eventId,
        Convert.ToInt32(Time.realtimeSinceStartup),
        DataStorage.IsFirstLoad ? 1 : 0,
        DataStorage.version,
        contentManager_.LocalDeployVersion,
        GetInternetReachability());      
      
      currentEvents_.Add(eventCommand);

      // With sendDelayed set or no network, the event waits for a later send or the LogicLoaded
      // flush.
      if (!sendDelayed && Application.internetReachability != NetworkReachability.NotReachable)
      {
        SendEventsCommand(currentEvents_.ToArray());
        currentEvents_.Clear();
      }
    }

    private void SendEventsCommand(StatEventCommand[] events)
    {
      // The short-circuit skips TryGet once an auth object is held. The direct call copies the
      // current UserId without waiting for a login update.
      if (_authOnline == null && SingletonManager.TryGet(out _authOnline))
      {
        _authOnline.LoginUpdated += AuthOnlineOnLoginUpdated;
        AuthOnlineOnLoginUpdated();
      }

      StatEventsCommand command = new StatEventsCommand(
        CompileConstants.PLATFORM, 
        dataManager_.UDID,
        SystemInfo.operatingSystem,
        SystemInfo.systemMemorySize,
        Screen.width,
        Screen.height,
        Localisations.lang,
        string.Empty,
        _userId,
        events);

      Send<StatEventsResponse>(command, OnStatResponse, StatisticsServerUrl, true);
    }

    void OnStatResponse(RemoteMessageEventArgs e)
    {
    }

    /// <summary>
    /// Maps reachability to a code: local area network 2, carrier data 1, not reachable or any
    /// other value 0.
    /// </summary>
    private int GetInternetReachability()
    {
      switch (Application.internetReachability)
      {
        case NetworkReachability.ReachableViaLocalAreaNetwork:
          return 2;
        case NetworkReachability.ReachableViaCarrierDataNetwork:
          return 1;
        default:
          return 0;
      }
    }
  }
}
