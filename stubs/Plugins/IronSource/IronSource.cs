// Stands in for the IronSource ads SDK (global namespace): no ad is ever available; a load fails
// and a show fails with a "no fill" error through IronSourceEvents.
using System;

public class IronSource
{
    public static IronSource Agent { get; } = new IronSource();

    public void init(string appKey, params string[] adUnits)
    {
    }

    public void setUserId(string userId)
    {
    }

    public void onApplicationPause(bool isPaused)
    {
    }

    public bool isRewardedVideoAvailable()
    {
        return false;
    }

    public void showRewardedVideo()
    {
        // The failure is raised at once, inside this call; the SDK delivers its events later, from
        // its native side, not during the call.
        IronSourceEvents.RaiseRewardedVideoShowFailed(IronSourceError.NoFill());
    }

    public bool isInterstitialReady()
    {
        return false;
    }

    public void loadInterstitial()
    {
        IronSourceEvents.RaiseInterstitialLoadFailed(IronSourceError.NoFill());
    }

    public void showInterstitial()
    {
    }
}

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string INTERSTITIAL = "interstitial";
}

public class IronSourceError
{
    private readonly int code;

    public IronSourceError(int errorCode)
    {
        code = errorCode;
    }

    // "No fill": there is no ad to show.
    internal static IronSourceError NoFill()
    {
        return new IronSourceError(509);
    }

    public int getErrorCode()
    {
        return code;
    }
}

public class IronSourcePlacement
{
}

public static class IronSourceEvents
{
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;

    internal static void RaiseRewardedVideoShowFailed(IronSourceError error)
    {
        if (onRewardedVideoAdShowFailedEvent != null)
        {
            onRewardedVideoAdShowFailedEvent(error);
        }
    }

    internal static void RaiseInterstitialLoadFailed(IronSourceError error)
    {
        if (onInterstitialAdLoadFailedEvent != null)
        {
            onInterstitialAdLoadFailedEvent(error);
        }
    }
}
