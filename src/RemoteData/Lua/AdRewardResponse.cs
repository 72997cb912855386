/*
 * Unpacks an ad reward response from AMF into money and slot update arrays plus optional bonus
 * items, and sends its summary to Log.Online when silent is false.
 */
using Interlace.Amf;
using SolleTo.Utils;

namespace RemoteData.Lua
{
	public class AdRewardResponse : RemoteMessage
	{
		public MoneyUpdateMessage[] moneyUpdate;
		public SlotUpdateMessage[] slotUpdate;
		public BonusItemMessage[] bonusItems;

		/// <summary>
		/// Leaves bonusItems null; only Deserialize fills it.
		/// </summary>
		public AdRewardResponse(MoneyUpdateMessage[] moneyUpdate, SlotUpdateMessage[] slotUpdate)
		{
			this.moneyUpdate = moneyUpdate;
			this.slotUpdate = slotUpdate;
		}

		public AdRewardResponse()
		{
		}

		public override void Deserialize(AmfObject source, bool silent)
		{
			// Only bonus_items is read as optional. The two update arrays are requested without
			// that flag.
			moneyUpdate = GetArray<MoneyUpdateMessage>(source, "money_update");
			slotUpdate = GetArray<SlotUpdateMessage>(source, "slot_update");
			bonusItems = GetArray<BonusItemMessage>(source, "bonus_items", isOptional: true);

			if (!silent)
			{
				Log.Online(ToString());
			}
		}

		public override string ToString()
		{
			return $"AdRewardResponse:\n moneyUpdate: {moneyUpdate.ArrayToString("\n\t")}" +
				   $"\n slotUpdate: {slotUpdate.ArrayToString("\n\t")}" +
				   $"\n bonusItems: {bonusItems.ArrayToString("\n\t")}";
		}
	}
}
