/*
 * Each shop request has a matching event: SendBuyArtikul with BuyArticulReceived,
 * SendUpgradeArtikul with UpgradeArticulReceived, SendBuySkin with BuySkinReceived, SendSetSkin
 * with SkinUpdated, SendSetNickname with NickUpdated, SendSelectKit with SelectKitResponseReceived
 * and SendBuyKit with BuySlotsKitResponseReceived.
 */
using System;

namespace CraftyNetworkEngine
{
    /// <summary>
    /// Shop requests: articles, kits, skins and the nickname.
    /// </summary>
    public interface IShopOnline
    {
        event Action<RemoteMessageEventArgs> BuyArticulReceived;
        event Action<RemoteMessageEventArgs> UpgradeArticulReceived;
        /// <summary>
        /// BuyHideVoxelReceived, AdViewReceived, BuyEnergyReceived and BuyPromptsReceived have no
        /// send method here.
        /// </summary>
        event Action<RemoteMessageEventArgs> BuyHideVoxelReceived;
        event Action<RemoteMessageEventArgs> AdViewReceived;
        event Action<RemoteMessageEventArgs> BuyEnergyReceived;
        event Action<RemoteMessageEventArgs> BuyPromptsReceived;
        event Action<RemoteMessageEventArgs> BuySkinReceived;
        event Action<RemoteMessageEventArgs> SkinUpdated;
        event Action<RemoteMessageEventArgs> NickUpdated;
        event Action<RemoteMessageEventArgs> SelectKitResponseReceived;
        event Action<RemoteMessageEventArgs> BuySlotsKitResponseReceived;

        /// <summary>
        /// swap is an int, not a bool.
        /// </summary>
        void SendBuyArtikul(int articulId, int artikulCnt, int swap);
        void SendUpgradeArtikul(int articulId);
        void SendBuySkin(int skinId);
        void SendSetSkin(int skinId);
        void SendSetNickname(string nickname);
        void SendSelectKit(int kitId);
        void SendBuyKit();
    }
}
