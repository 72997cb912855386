/*
 * Holds a reply message that carries only money updates from a skin purchase. Deserialize fills
 * them from the money_update key of an AMF object and logs the result unless silent.
 */
namespace RemoteData.Socket
{
    using System;
    using SolleTo.Utils;
    using Interlace.Amf;

    public class BuySkinResponse : RemoteMessage
    {
        public MoneyUpdateMessage[] moneyUpdate;

        public BuySkinResponse()
        {
        }

        /// <summary>
        /// Builds a reply directly from the given updates, without going through Deserialize.
        /// </summary>
        public BuySkinResponse(MoneyUpdateMessage[] moneyUpdate)
        {
            this.moneyUpdate = moneyUpdate;
        }

        public override void Deserialize(AmfObject source, bool silent)
        {
            moneyUpdate = GetArray<MoneyUpdateMessage>(source, "money_update");

            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        override public String ToString()
        {
            return String.Format("BuySkinResponse:\n moneyUpdate: {0}",
                                 ArrayUtils.ArrayToString(moneyUpdate, "\n\t"));
        }
    }
}
