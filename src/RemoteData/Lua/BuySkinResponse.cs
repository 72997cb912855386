/*
 * Decodes the money updates in the reply to a skin purchase from an AMF object and, unless silent
 * is true, logs them once decoded.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    public class BuySkinResponse : RemoteMessage
    {
        public MoneyUpdateMessage[] moneyUpdate;

        public BuySkinResponse(MoneyUpdateMessage[] moneyUpdate)
        {
            this.moneyUpdate = moneyUpdate;
        }

        public BuySkinResponse() {}

        public override void Deserialize(AmfObject source, bool silent)
        {
            {
                moneyUpdate = GetArray<MoneyUpdateMessage>(source, "money_update");
            }
            
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            // Elements are joined with a newline and tab, giving one indented line per money
            // update.
            return string.Format("BuySkinResponse:\n moneyUpdate: {0}", 
                SolleTo.Utils.ArrayUtils.ArrayToString(moneyUpdate, "\n\t"));
        }
    }
}
