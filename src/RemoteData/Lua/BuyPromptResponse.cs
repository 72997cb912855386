/*
 * Decodes the money updates returned for a buy-prompt request from an AMF object and logs its text
 * form afterwards unless silent is set.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    public class BuyPromptResponse : RemoteMessage
    {
        public MoneyUpdateMessage[] moneyUpdate;

        public BuyPromptResponse(MoneyUpdateMessage[] moneyUpdate)
        {
            this.moneyUpdate = moneyUpdate;
        }

        public BuyPromptResponse() {}

        public override void Deserialize(AmfObject source, bool silent)
        {
            {
                moneyUpdate = GetArray<MoneyUpdateMessage>(source, "money_update");
            }
            
            // Logging comes after the read so the logged text shows the freshly decoded array
            // rather than an earlier value.
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("BuyPromptResponse:\n moneyUpdate: {0}", 
                SolleTo.Utils.ArrayUtils.ArrayToString(moneyUpdate, "\n\t"));
        }
    }
}
