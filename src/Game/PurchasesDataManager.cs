/*
 * Sends store purchases to the server and keeps them on disk until they are confirmed.
 * TrySendPurchase records a purchase through PurchaseDataSaver and then sends it.
 * HandlePurchaseResponse, subscribed in Init, removes the saved entry when a response names its
 * order id. SendAllPurchases resends whatever is still saved, while soft-currency purchases skip
 * the saver entirely and so are never resent.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using CraftyNetworkEngine;
using CraftyNetworkEngine.Broad;

namespace Game
{
    /// <summary>
    /// Sends store receipts to the server. A receipt is saved first and dropped only when the
    /// server answers with its order id, so an unanswered one goes again with SendAllPurchases.
    /// </summary>
    public class PurchasesDataManager : Singleton
    {
        private HttpSessionOnline httpSessionOnline_;
        private PurchaseDataSaver purchaseDataSaver_;

        public override void Init()
        {
            SingletonManager.Get(out httpSessionOnline_);
            SingletonManager.Get(out purchaseDataSaver_);
            // Unsubscribed in Dispose; both singletons must already be registered when Init runs.
            httpSessionOnline_.PurchaseResponseReceived += HandlePurchaseResponse;
        }

        public override void Dispose()
        {
            httpSessionOnline_.PurchaseResponseReceived -= HandlePurchaseResponse;
        }

        public void TrySendPurchase(int id, string pf, string orderId, string inapp, string commonInapp, string currency, double price, int money, string signature, string purchaseData)
        {
            var purchase = new PurchaseSaveData
            {
                id = id,
                pf = pf,
                udid = ObscuredPrefs.DeviceId,
                orderId = orderId,
                inapp = inapp,
                commonInapp = commonInapp,
                currency = currency,
                price = price,
                money = money,
                signature = signature,
                purchaseData = purchaseData
            };
            // Saved before sending, so the purchase survives if the app stops before the server
            // answers.
            purchaseDataSaver_.Add(purchase);
            Send(purchase);
        }

        /// <summary>
        /// A purchase paid with soft currency: the server takes the price from the balance.
        /// </summary>
        public void TrySendPurchaseSoft(int id)
        {
            // Nothing is saved here, so a lost request is not retried by SendAllPurchases.
            httpSessionOnline_.SendPurchaseRequest(id, CompileConstants.PLATFORM, ObscuredPrefs.DeviceId, string.Empty, string.Empty, string.Empty, "soft", 0, 0, string.Empty, string.Empty, 1);
        }

        public void SendAllPurchases()
        {
            // Iterates a copy, so removals made by responses cannot alter the list being
            // enumerated.
            foreach (PurchaseSaveData purchase in purchaseDataSaver_.Purchases.ToArray())
            {
                Send(purchase);
            }
        }

        private void Send(PurchaseSaveData purchase)
        {
            httpSessionOnline_.SendPurchaseRequest(purchase.id, purchase.pf, purchase.udid, purchase.orderId, purchase.inapp, purchase.commonInapp,
                purchase.currency, purchase.price, purchase.money, purchase.signature, purchase.purchaseData, null);
        }

        private void HandlePurchaseResponse(RemoteMessageEventArgs args)
        {
            var response = args.remoteMessage as RemoteData.Lua.PurchaseResponse;
            // A response without an order id removes nothing. If the same order was added twice,
            // one answer removes both copies, because Remove drops every match.
            if (response != null && !string.IsNullOrEmpty(response.orderId))
            {
                purchaseDataSaver_.Remove(response.orderId);
            }
        }
    }
}
