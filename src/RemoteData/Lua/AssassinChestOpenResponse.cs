/*
 * Reads the result of opening a chest: money and slot updates, plus optional lists of voxels to
 * hide and bonus items. Unless silent is set, it sends a multi-line summary to Log.Online.
 */
using Interlace.Amf;
using SolleTo.Utils;

namespace RemoteData.Lua
{
	public class AssassinChestOpenResponse : RemoteMessage
	{
		public MoneyUpdateMessage[] moneyUpdate;
		public SlotUpdateMessage[] slotUpdate;
		public HideVoxelsMessage[] hideVoxelUpdate;
		public BonusItemMessage[] bonusItems;

		/// <summary>
		/// Fills only the two arrays that Deserialize requests without the optional flag.
		/// hideVoxelUpdate and bonusItems stay null.
		/// </summary>
		public AssassinChestOpenResponse(MoneyUpdateMessage[] moneyUpdate, SlotUpdateMessage[] slotUpdate)
		{
			this.moneyUpdate = moneyUpdate;
			this.slotUpdate = slotUpdate;
		}

		public AssassinChestOpenResponse()
		{
		}

		public override void Deserialize(AmfObject source, bool silent)
		{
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
			// Each array is joined with newline-tab, so every element gets its own indented line
			// beneath its label.
			return $"AssassinChestOpenResponse:\n moneyUpdate: {moneyUpdate.ArrayToString("\n\t")}" +
				   $"\n slotUpdate: {slotUpdate.ArrayToString("\n\t")}" +
				   $"\n hideVoxelUpdate: {hideVoxelUpdate.ArrayToString("\n\t")}" +
				   $"\n bonusItems: {bonusItems.ArrayToString("\n\t")}";
		}
	}
}
