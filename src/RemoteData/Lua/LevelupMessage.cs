/*
 * Bundles the results of a level-up: a nested LevelUpdateMessage from exp_level_update, plus
 * arrays of money updates, bonus items and slot updates. Deserialize fills all four from one AMF
 * object. ToString lists each array with one element per tab-indented line.
 */
using Interlace.Amf;
using SolleTo.Utils;

namespace RemoteData.Lua
{
	public class LevelupMessage : RemoteMessage
	{
		public LevelUpdateMessage expLevelUpdate;
		public MoneyUpdateMessage[] moneyUpdate;
		public BonusItemMessage[] bonusItems;
		public SlotUpdateMessage[] slotUpdate;
		
		/// <summary>
		/// This constructor sets only expLevelUpdate and slotUpdate, so moneyUpdate and bonusItems
		/// stay null.
		/// </summary>
		public LevelupMessage(
			LevelUpdateMessage expLevelUpdate, 
			SlotUpdateMessage[] slotUpdate)
		{
			this.expLevelUpdate = expLevelUpdate;
			this.slotUpdate = slotUpdate;
		}

		public LevelupMessage() {}

		public override void Deserialize(AmfObject source, bool silent)
		{
			expLevelUpdate = GetMessage<LevelUpdateMessage>(source, "exp_level_update", false);
			// money_update and bonus_items pass true as the third argument, where the other two
			// keys pass false.
			moneyUpdate = GetArray<MoneyUpdateMessage>(source, "money_update", true);
			bonusItems = GetArray<BonusItemMessage>(source, "bonus_items", true);
			slotUpdate = GetArray<SlotUpdateMessage>(source, "slot_update", false);

			if (!silent)
				Log.Online(ToString());
		}

		public override string ToString()
		{
			return string.Format("LevelupMessage: expLevelUpdate: {0};\n moneyUpdate: {1}\n bonusItems: {2}\n slotUpdate: {3}", expLevelUpdate, ArrayUtils.ArrayToString(moneyUpdate, "\n\t"), ArrayUtils.ArrayToString(bonusItems, "\n\t"), ArrayUtils.ArrayToString(slotUpdate, "\n\t"));
		}
	}
}
