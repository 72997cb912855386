/*
 * Unpacks a wear level-up result: one nested level update plus money, bonus-item and slot-update
 * arrays. Unless silent is set, it passes the whole structure to Log.Online.
 */
using Interlace.Amf;
using SolleTo.Utils;

namespace RemoteData.Lua
{
	public class WearLevelupMessage : RemoteMessage
	{
		public LevelUpdateMessage wearExpLevelUpdate;
		public MoneyUpdateMessage[] moneyUpdate;
		public BonusItemMessage[] bonusItems;
		public SlotUpdateMessage[] slotUpdate;

		/// <summary>
		/// moneyUpdate and bonusItems are left null by this constructor.
		/// </summary>
		public WearLevelupMessage(LevelUpdateMessage wearExpLevelUpdate, SlotUpdateMessage[] slotUpdate)
		{
			this.wearExpLevelUpdate = wearExpLevelUpdate;
			this.slotUpdate = slotUpdate;
		}

		public WearLevelupMessage()
		{
		}

		public override void Deserialize(AmfObject source, bool silent)
		{
			// The level update is a single nested message, so it is read with GetMessage rather
			// than GetArray.
			wearExpLevelUpdate = GetMessage<LevelUpdateMessage>(source, "wear_exp_level_update");
			moneyUpdate = GetArray<MoneyUpdateMessage>(source, "money_update", isOptional: true);
			bonusItems = GetArray<BonusItemMessage>(source, "bonus_items", isOptional: true);
			slotUpdate = GetArray<SlotUpdateMessage>(source, "slot_update");

			if (!silent)
			{
				Log.Online(ToString());
			}
		}

		public override string ToString()
		{
			// The nested level update is rendered through its own ToString, inline before the
			// array sections.
			return $"WearLevelupMessage: wearExpLevelUpdate: {wearExpLevelUpdate};\n moneyUpdate: {moneyUpdate.ArrayToString("\n\t")}\n" +
				   $" bonusItems: {bonusItems.ArrayToString("\n\t")}\n slotUpdate: {slotUpdate.ArrayToString("\n\t")}";
		}
	}
}
