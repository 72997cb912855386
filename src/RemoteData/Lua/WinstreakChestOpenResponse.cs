/*
 * Decodes the reply to opening a win streak chest from an AMF object: money, slot, win streak,
 * hide-voxel and bonus item arrays. Each is replaced in that order. Once all five are set, the
 * ToString text goes to the online log unless silent is true.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    public class WinstreakChestOpenResponse : RemoteMessage
    {
        public MoneyUpdateMessage[] moneyUpdate;
        public SlotUpdateMessage[] slotUpdate;
        public WinStreakMessage[] winStreak;
        public HideVoxelsMessage[] hideVoxelUpdate;
        public BonusItemMessage[] bonusItems;

        /// <summary>
        /// Sets the first three arrays; hideVoxelUpdate and bonusItems remain null.
        /// </summary>
        public WinstreakChestOpenResponse(MoneyUpdateMessage[] moneyUpdate, SlotUpdateMessage[] slotUpdate, WinStreakMessage[] winStreak)
        {
            this.moneyUpdate = moneyUpdate;
            this.slotUpdate = slotUpdate;
            this.winStreak = winStreak;
        }

        public WinstreakChestOpenResponse() {}

        public override void Deserialize(AmfObject source, bool silent)
        {
            {
                moneyUpdate = GetArray<MoneyUpdateMessage>(source, "money_update");
            }
            {
                slotUpdate = GetArray<SlotUpdateMessage>(source, "slot_update");
            }
            {
                winStreak = GetArray<WinStreakMessage>(source, "win_streak");
            }
            {
                // The last two keys pass true as a third argument; money_update, slot_update and
                // win_streak do not.
                hideVoxelUpdate = GetArray<HideVoxelsMessage>(source, "hide_voxel_update", true);
            }
            {
                bonusItems = GetArray<BonusItemMessage>(source, "bonus_items", true);
            }
            
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            // Five placeholders map to the five arrays in field order, each joined with
            // newline-tab.
            return string.Format
            (
                "WinstreakChestOpenResponse:\n moneyUpdate: {0}\n slotUpdate: {1}\n winStreak: {2}\n hideVoxelUpdate: {3}\n bonusItems: {4}",
                SolleTo.Utils.ArrayUtils.ArrayToString(moneyUpdate, "\n\t"), 
                SolleTo.Utils.ArrayUtils.ArrayToString(slotUpdate, "\n\t"),
                SolleTo.Utils.ArrayUtils.ArrayToString(winStreak, "\n\t"),
                SolleTo.Utils.ArrayUtils.ArrayToString(hideVoxelUpdate, "\n\t"),
                SolleTo.Utils.ArrayUtils.ArrayToString(bonusItems, "\n\t")
            );
        }
    }
}
