/*
 * Deserializes a purchase response: money and slot updates, plus optional hidden voxels, bonus
 * items and a skills cache update. Unless silent is set, the summary goes to Log.Online.
 */
using Interlace.Amf;
using SolleTo.Utils;

namespace RemoteData.Lua
{
	public class BuyArtikulResponse : RemoteMessage
	{
		public MoneyUpdateMessage[] moneyUpdate;
		public SlotUpdateMessage[] slotUpdate;
		public HideVoxelsMessage[] hideVoxelUpdate;
		public BonusItemMessage[] bonusItems;
		public SkillMessage[] skillsCacheUpdate;

		/// <summary>
		/// The three optional arrays, including skillsCacheUpdate, remain null after this
		/// constructor.
		/// </summary>
		public BuyArtikulResponse(MoneyUpdateMessage[] moneyUpdate, SlotUpdateMessage[] slotUpdate)
		{
			this.moneyUpdate = moneyUpdate;
			this.slotUpdate = slotUpdate;
		}

		public BuyArtikulResponse()
		{
		}

		public override void Deserialize(AmfObject source, bool silent)
		{
			moneyUpdate = GetArray<MoneyUpdateMessage>(source, "money_update");
			slotUpdate = GetArray<SlotUpdateMessage>(source, "slot_update");
			hideVoxelUpdate = GetArray<HideVoxelsMessage>(source, "hide_voxel_update", isOptional: true);
			bonusItems = GetArray<BonusItemMessage>(source, "bonus_items", isOptional: true);
			// skills_cache_update is the field that the chest responses lack, and it is stored as
			// SkillMessage entries.
			skillsCacheUpdate = GetArray<SkillMessage>(source, "skills_cache_update", isOptional: true);

			if (!silent)
			{
				Log.Online(ToString());
			}
		}

		public override string ToString()
		{
			// Lists all five arrays in declaration order, with each element on its own
			// tab-indented line.
			return $"BuyArtikulResponse:\n moneyUpdate: {moneyUpdate.ArrayToString("\n\t")}" +
				   $"\n slotUpdate: {slotUpdate.ArrayToString("\n\t")}" +
				   $"\n hideVoxelUpdate: {hideVoxelUpdate.ArrayToString("\n\t")}" +
				   $"\n bonusItems: {bonusItems.ArrayToString("\n\t")}" +
				   $"\n skillsCacheUpdate: {skillsCacheUpdate.ArrayToString("\n\t")}";
		}
	}
}
