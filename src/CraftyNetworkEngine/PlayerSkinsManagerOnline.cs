using EvriNex.Managers;

namespace CraftyNetworkEngine
{
    /// <summary>
    /// Sends the skin purchases PlayerSkinsManager asks for and hands the server's answers back:
    /// a bought skin and the owned skins of a skin update.
    /// </summary>
    public class PlayerSkinsManagerOnline : PermanentSingleton
    {
        private IShopOnline shopOnline_;
        private PlayerSkinsManager skinsManager_;
        private int pendingSkinId_;

        public override bool AllowReinitialization => true;

        /// <summary>
        /// The shop service exists only in the states that register one (not in Enter).
        /// </summary>
        public override void Init()
        {
            SingletonManager.TryGet(out shopOnline_);
            SingletonManager.Get(out skinsManager_);
            if (shopOnline_ == null)
                return;
            skinsManager_.BuySkinRequested += SendBuySkin;
            shopOnline_.BuySkinReceived += HandleBuySkinReceived;
        }

        private void SendBuySkin(int skinId)
        {
            pendingSkinId_ = skinId;
            shopOnline_.SendBuySkin(skinId);
        }

        private void HandleBuySkinReceived(RemoteMessageEventArgs args)
        {
            skinsManager_.SkinBought(pendingSkinId_);
        }

        public override void OnReset()
        {
            Dispose();
        }

        public override void Dispose()
        {
            if (skinsManager_ != null)
                skinsManager_.BuySkinRequested -= SendBuySkin;
            if (shopOnline_ != null)
                shopOnline_.BuySkinReceived -= HandleBuySkinReceived;
        }
    }
}
