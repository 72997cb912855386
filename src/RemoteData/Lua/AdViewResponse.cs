/*
 * Holds the money updates returned after an ad view. They are read from the AMF key money_update,
 * and the ToString text goes to Log.Online unless silent is set.
 */
using SolleTo.Utils;
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class AdViewResponse : RemoteMessage
	{
		public MoneyUpdateMessage[] moneyUpdate;

		public AdViewResponse(MoneyUpdateMessage[] moneyUpdate)
		{
			this.moneyUpdate = moneyUpdate;
		}

		public AdViewResponse()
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
			return $"AdViewResponse:\n moneyUpdate: {moneyUpdate.ArrayToString("\n\t")}";
		}
	}
}
