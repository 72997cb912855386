/*
 * Parses the response to an app rating into money and slot update arrays, and passes its summary
 * to Log.Online unless silent is set.
 */
using Interlace.Amf;
using SolleTo.Utils;

namespace RemoteData.Lua
{
	public class AppRatingResponse : RemoteMessage
	{
		public MoneyUpdateMessage[] moneyUpdate;
		public SlotUpdateMessage[] slotUpdate;

		public AppRatingResponse()
		{
		}

		public override void Deserialize(AmfObject source, bool silent)
		{
			// Unlike the ad responses, both arrays are requested as optional here. There is also
			// no constructor that takes them.
			moneyUpdate = GetArray<MoneyUpdateMessage>(source, "money_update", isOptional: true);
			slotUpdate = GetArray<SlotUpdateMessage>(source, "slot_update", isOptional: true);

			if (!silent)
			{
				Log.Online(ToString());
			}
		}

		public override string ToString()
		{
			return $"AppRatingResponse:\n moneyUpdate: {moneyUpdate.ArrayToString("\n\t")}" +
				   $"\n slotUpdate: {slotUpdate.ArrayToString("\n\t")}";
		}
	}
}
