/*
 * Decodes the reply to a starter pack purchase from an AMF object into five arrays: money, slot,
 * hide-voxel, bonus item and skin updates. Deserialize replaces every array with what source holds
 * under its key. Then, unless silent is set, it logs ToString, which lists all five with one
 * element per indented line.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    public class BuyStarterpackResponse : RemoteMessage
    {
        public MoneyUpdateMessage[] moneyUpdate;
        public SlotUpdateMessage[] slotUpdate;
        public HideVoxelsMessage[] hideVoxelUpdate;
        public BonusItemMessage[] bonusItems;
        public SkinUpdateMessage[] skinUpdate;

        /// <summary>
        /// Leaves hideVoxelUpdate and bonusItems null; only Deserialize sets them.
        /// </summary>
        public BuyStarterpackResponse(MoneyUpdateMessage[] moneyUpdate, SlotUpdateMessage[] slotUpdate, SkinUpdateMessage[] skinUpdate)
        {
            this.moneyUpdate = moneyUpdate;
            this.slotUpdate = slotUpdate;
            this.skinUpdate = skinUpdate;
        }

        public BuyStarterpackResponse() {}

        public override void Deserialize(AmfObject source, bool silent)
        {
            {
                moneyUpdate = GetArray<MoneyUpdateMessage>(source, "money_update");
            }
            {
                slotUpdate = GetArray<SlotUpdateMessage>(source, "slot_update");
            }
            {
                // hide_voxel_update and bonus_items are read with an extra true argument; the
                // other three keys are read without it.
                hideVoxelUpdate = GetArray<HideVoxelsMessage>(source, "hide_voxel_update", true);
            }
            {
                bonusItems = GetArray<BonusItemMessage>(source, "bonus_items", true);
            }
            {
                skinUpdate = GetArray<SkinUpdateMessage>(source, "skin_update");
            }
            
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        /// <summary>
        /// Placeholders {0} to {4} follow field order, so adding a field means adding both a format
        /// slot and a matching argument.
        /// </summary>
        public override string ToString()
        {
            return string.Format
            (
                "BuyStarterpackResponse: \n moneyUpdate: {0}\n slotUpdate: {1}\n hideVoxelUpdate: {2}\n bonusItems: {3}\n skinUpdate: {4}",
                SolleTo.Utils.ArrayUtils.ArrayToString(moneyUpdate, "\n\t"),
                SolleTo.Utils.ArrayUtils.ArrayToString(slotUpdate, "\n\t"),
                SolleTo.Utils.ArrayUtils.ArrayToString(hideVoxelUpdate, "\n\t"),
                SolleTo.Utils.ArrayUtils.ArrayToString(bonusItems, "\n\t"),
                SolleTo.Utils.ArrayUtils.ArrayToString(skinUpdate, "\n\t")
            );
        }
    }
}
