/*
 * Reads a server response from an AMF object into an integer number and arrays of money, slot,
 * hidden-voxel and bonus-item updates. Unless silent is set, it passes its multi-line ToString
 * text to Log.Online.
 */
using Interlace.Amf;
using SolleTo.Utils;

namespace RemoteData.Lua
{
	public class AdChestOpenResponse : RemoteMessage
	{
		public int number;
		public MoneyUpdateMessage[] moneyUpdate;
		public SlotUpdateMessage[] slotUpdate;
		public HideVoxelsMessage[] hideVoxelUpdate;
		public BonusItemMessage[] bonusItems;

		/// <summary>
		/// Sets only the money and slot arrays. number stays 0 and the voxel and bonus arrays stay
		/// null until Deserialize runs.
		/// </summary>
		public AdChestOpenResponse(MoneyUpdateMessage[] moneyUpdate, SlotUpdateMessage[] slotUpdate)
		{
			this.moneyUpdate = moneyUpdate;
			this.slotUpdate = slotUpdate;
		}

		public AdChestOpenResponse()
		{
		}

		public override void Deserialize(AmfObject source, bool silent)
		{
			// number, hide_voxel_update and bonus_items are requested as optional. money_update
			// and slot_update are requested without that flag.
			number = GetInt(source, "number", isOptional: true);
			moneyUpdate = GetArray<MoneyUpdateMessage>(source, "money_update");
			slotUpdate = GetArray<SlotUpdateMessage>(source, "slot_update");
			hideVoxelUpdate = GetArray<HideVoxelsMessage>(source, "hide_voxel_update", isOptional: true);
			bonusItems = GetArray<BonusItemMessage>(source, "bonus_items", isOptional: true);

			if (!silent)
			{
				Log.Online(ToString());
			}
		}

		public override string ToString()
		{
			// Each array is joined with newline-tab, so every element sits on its own indented
			// line under its label.
			return $"AdChestOpenResponse:\n moneyUpdate: {moneyUpdate.ArrayToString("\n\t")}" +
				   $"\n slotUpdate: {slotUpdate.ArrayToString("\n\t")}" +
				   $"\n hideVoxelUpdate: {hideVoxelUpdate.ArrayToString("\n\t")}" +
				   $"\n bonusItems: {bonusItems.ArrayToString("\n\t")}";
		}
	}
}
