/*
 * Carries the money changes from an energy purchase. They are filled from money_update in the AMF
 * source and echoed to Log.Online unless silent is set.
 */
using SolleTo.Utils;
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class BuyEnergyResponse : RemoteMessage
	{
		public MoneyUpdateMessage[] moneyUpdate;

		public BuyEnergyResponse(MoneyUpdateMessage[] moneyUpdate)
		{
			this.moneyUpdate = moneyUpdate;
		}

		public BuyEnergyResponse()
		{
		}

		public override void Deserialize(AmfObject source, bool silent)
		{
			moneyUpdate = GetArray<MoneyUpdateMessage>(source, "money_update");

			if (!silent)
			{
				Log.Online(ToString());
			}
		}

		public override string ToString()
		{
			return $"BuyEnergyResponse:\n moneyUpdate: {moneyUpdate.ArrayToString("\n\t")}";
		}
	}
}
