/*
 * Decodes the reply to opening the daily bonus chest from an AMF object: a double finalTime, an
 * int count, and arrays of money, slot, hide-voxel and bonus item updates. The scalars are read
 * first, then the four arrays. Only after all fields are set is the ToString text logged, unless
 * silent is true.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    public class DailyBonusChestOpenResponse : RemoteMessage
    {
        public double finalTime;
        public int count;
        public MoneyUpdateMessage[] moneyUpdate;
        public SlotUpdateMessage[] slotUpdate;
        public HideVoxelsMessage[] hideVoxelUpdate;
        public BonusItemMessage[] bonusItems;

        /// <summary>
        /// Takes the two scalars and two of the arrays; hideVoxelUpdate and bonusItems stay null.
        /// </summary>
        public DailyBonusChestOpenResponse(double finalTime, int count, MoneyUpdateMessage[] moneyUpdate, SlotUpdateMessage[] slotUpdate)
        {
            this.finalTime = finalTime;
            this.count = count;
            this.moneyUpdate = moneyUpdate;
            this.slotUpdate = slotUpdate;
        }

        public DailyBonusChestOpenResponse() {}

        public override void Deserialize(AmfObject source, bool silent)
        {
            finalTime = GetDouble(source, "final_time");
            count = GetInt(source, "count");
            {
                moneyUpdate = GetArray<MoneyUpdateMessage>(source, "money_update");
            }
            {
                slotUpdate = GetArray<SlotUpdateMessage>(source, "slot_update");
            }
            {
                // The hide-voxel and bonus item reads pass true as a third argument, unlike the
                // money and slot reads above.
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
            // finalTime and count go into the header line; each array follows on its own labelled
            // line, joined with newline-tab.
            return string.Format
            (
                "DailyBonusChestOpenResponse: finalTime: {0}; count: {1};\n moneyUpdate: {2}\n slotUpdate: {3}\n hideVoxelUpdate: {4}\n bonusItems: {5}",
                finalTime,
                count,
                SolleTo.Utils.ArrayUtils.ArrayToString(moneyUpdate, "\n\t"), 
                SolleTo.Utils.ArrayUtils.ArrayToString(slotUpdate, "\n\t"),
                SolleTo.Utils.ArrayUtils.ArrayToString(hideVoxelUpdate, "\n\t"),
                SolleTo.Utils.ArrayUtils.ArrayToString(bonusItems, "\n\t")
            );
        }
    }
}
