/*
 * Drives periodic server contact from a repeating timer. TryStartPinging creates one 180-second
 * repeating timer and also fires the handler immediately. On each tick the handler sends a ping
 * when the player already has a user id, and an install request otherwise. SendPurchaseRequest
 * logs an error and returns when no user id exists.
 */
using System;
using SolleTo.Utils;
using CraftyNetworkEngine;
using RemoteData;

namespace Game.Server
{
    [Obsolete]
    public class IndianaServerManager : Singleton
    {
        private const int pingInterval_ = 180;             // seconds

        private UnityTimer timer_;
        private PlayerDataManager playerDataManager_;

        public override bool AllowReinitialization => true;                

        public override void Init()
        {
            SingletonManager.Get(out playerDataManager_);
        }

        public void TryStartPinging()
        {
            // This guard keeps repeated calls from creating a second timer. timer_ is never
            // cleared here, so pinging starts at most once per instance.
            if (timer_ != null)
                return;

            timer_ = new UnityTimer(pingInterval_, false, true);
            timer_.repeat = true;
            timer_.Completeted += HandleTimer;
            timer_.Start();
            // The handler is called directly so the first request does not wait a full interval.
            HandleTimer();
        }

        private void HandleTimer()
        {
            if (playerDataManager_.GotUserId)
                SendPingRequest();
            else
                SendInstallRequest();
        }

        public void SendPurchaseRequest(string orderId, string inapp,
            string currency, double price, int money, string signature,
            string purchaseData)
        {
            if (!playerDataManager_.GotUserId)
            {
                Log.Error("SendPurchaseRequest: No user id found!");
                return;
            }

            // ингора покупкам
        }

        private void SendInstallRequest()
        {
        }

        private void SendPingRequest()
        {
        }        

        /// <summary>
        /// Sets field to 1 only for installs not from the store; otherwise the field keeps whatever
        /// value it had, including null.
        /// </summary>
        private void AddIsNotFromStore(ref int? field)
        {
            if (!playerDataManager_.IsInstalledFromStore)
                field = 1;      // true
        }
        
        /// <summary>
        /// Russian maps to ru_RU; every other system language, for example German, gets en_US.
        /// </summary>
        private string GetLocale()
        {
            var language = UnityEngine.Application.systemLanguage;

            if(language == UnityEngine.SystemLanguage.Russian)            
                return "ru_RU";
                        
            return "en_US";    // default value
        }

        private void OnInstallRequestCompleted(object sender, EventArgs e)
        {
        }
    }
}
