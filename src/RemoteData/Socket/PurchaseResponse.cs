/*
 * Reads the money updates from money_update into an array of MoneyUpdateMessage and logs them
 * unless silent. No constructor sets the array directly, so it stays null until Deserialize runs.
 */
namespace RemoteData.Socket
{
    using SolleTo.Utils;
    using Interlace.Amf;

    public class PurchaseResponse : RemoteMessage
    {
        public MoneyUpdateMessage[] moneyUpdate;

        public PurchaseResponse()
        {
        }

        public override void Deserialize(AmfObject source, bool silent)
        {
            this.moneyUpdate = this.GetArray<MoneyUpdateMessage>(source, "money_update", true);
            if (!silent)
            {
                Log.Online(this.ToString(), new object[0]);
            }
        }

        public override string ToString()
        {
            return string.Format("PurchaseResponse:\n moneyUpdate: {0}", ArrayUtils.ArrayToString(this.moneyUpdate, "\n\t"));
        }
    }
}
