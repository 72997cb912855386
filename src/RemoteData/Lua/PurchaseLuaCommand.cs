/*
 * Builds the purchase request from the order, product, price, count, money and store receipt given
 * at construction, plus two public fields set afterwards. signature is always written, as null if
 * never set, while not_from_store goes out only when it has a value. The log line names the order
 * and price but leaves out udid, the receipt and the signature.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    /// <summary>
    /// Reports a store purchase for the server to validate: the order, the product, its price
    /// and the store's receipt (purchase_data, signature). The server credits it only when the
    /// receipt is valid.
    /// </summary>
    public class PurchaseLuaCommand : RemoteLuaCommand
    {
        private int id;
        private string pf;
        private string udid;
        private string orderId;
        private string inapp;
        private string commonInapp;
        private string currency;
        private double price;
        private int count;
        private int money;
        private string purchaseData;
        /// <summary>
        /// Nullable so that leaving it unset drops the key entirely rather than sending 0.
        /// RegistrationGuestCommand, by contrast, always sends its notFromStore.
        /// </summary>
        public int? notFromStore;
        public string signature;

        public PurchaseLuaCommand(int id, string pf, string udid, string orderId, string inapp, string commonInapp, string currency, double price, int count, int money, string purchaseData)
        {
            this.id = id;
            this.pf = pf;
            this.udid = udid;
            this.orderId = orderId;
            this.inapp = inapp;
            this.commonInapp = commonInapp;
            this.currency = currency;
            this.price = price;
            this.count = count;
            this.money = money;
            this.purchaseData = purchaseData;
            cmd = "purchase";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            obj.Properties["id"] = id;
            obj.Properties["pf"] = pf;
            obj.Properties["udid"] = udid;
            obj.Properties["order_id"] = orderId;
            obj.Properties["inapp"] = inapp;
            obj.Properties["common_inapp"] = commonInapp;
            obj.Properties["currency"] = currency;
            obj.Properties["price"] = price;
            // Sent under cnt, the key the other count fields use.
            obj.Properties["cnt"] = count;
            obj.Properties["money"] = money;
            obj.Properties["purchase_data"] = purchaseData;
            obj.Properties["signature"] = signature;
            if (notFromStore.HasValue)
            {
                obj.Properties["not_from_store"] = notFromStore;
            }
            if (!silent)
            {
                // price and currency print side by side, so a price of 0.99 in USD logs as price:
                // 0.99 USD.
                Log.Online("PurchaseLuaCommand: id: {0}; pf: {1}; orderId: {2}; inapp: {3}; price: {4} {5}; money: {6};", id, pf, orderId, inapp, price, currency, money);
            }
            return obj;
        }
    }
}
