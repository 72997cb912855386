/*
 * Declares fourteen events but only six sends. The purchase, chest, ad reward, rate, gotcha and
 * starter pack events have no send method here, so this interface only reports those replies.
 */
using System;

namespace CraftyNetworkEngine
{
    /// <summary>
    /// The game session's requests: PvP entry, levels, chests, rating and purchases.
    /// </summary>
    public interface ISessionOnline
    {
        event Action<RemoteMessageEventArgs> PvpInstanceEnter;
        event Action<RemoteMessageEventArgs> PvpCheckReceived;
        event Action<RemoteMessageEventArgs> LevelupRecieved;
        event Action<RemoteMessageEventArgs> WearLevelupRecieved;
        event Action<RemoteMessageEventArgs> PurchaseResponseReceived;
        event Action<RemoteMessageEventArgs> OpenChestResponseReceived;
        event Action<RemoteMessageEventArgs> OpenAssassinsChestResponseReceived;
        event Action<RemoteMessageEventArgs> OpenAdsChestResponseReceived;
        event Action<RemoteMessageEventArgs> OpenWinstreakChestResponseReceived;
        event Action<RemoteMessageEventArgs> DailyBonusChestOpenResponseReceived;
        event Action<RemoteMessageEventArgs> AdRewardResponseReceived;
        event Action<RemoteMessageEventArgs> RateResponseReceived;
        event Action<RemoteMessageEventArgs> OnGotchaOpenResponseReceived;
        event Action<RemoteMessageEventArgs> OnBuyStarterpackResponseReceived;

        /// <summary>
        /// SendPvpCheck pairs with PvpCheckReceived, and the two level-up sends pair with
        /// LevelupRecieved and WearLevelupRecieved.
        /// </summary>
        void SendPvpCheck();
        void SendPvpEnterByIsland(int islandId, bool comeback, bool force);
        void SendPvpEnterByMode(int modeId);
        void SendLevelUp();
        void SendWearLevelUp();
        /// <summary>
        /// rate is optional and defaults to 0, so a call that passes only forever sends a rate of
        /// 0.
        /// </summary>
        void SendRate(bool forever, int rate = 0);
    }
}
