/*
 * Decodes a purchase reply from an AMF object: money, slot, hide-voxel and bonus item arrays plus
 * a string orderId. The four arrays are read first, all with true as a third argument, then
 * order_id. The log line, skipped when silent is true, is written once every field holds its new
 * value.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    public class PurchaseResponse : RemoteMessage
    {
        public MoneyUpdateMessage[] moneyUpdate;
        public SlotUpdateMessage[] slotUpdate;
        public HideVoxelsMessage[] hideVoxelUpdate;
        public BonusItemMessage[] bonusItems;
        public string orderId;

        /// <summary>
        /// Sets only orderId; all four arrays stay null until Deserialize replaces them.
        /// </summary>
        public PurchaseResponse(string orderId)
        {
            this.orderId = orderId;
        }

        public PurchaseResponse() {}

        public override void Deserialize(AmfObject source, bool silent)
        {
            {
                moneyUpdate = GetArray<MoneyUpdateMessage>(source, "money_update", true);
            }
            {
                slotUpdate = GetArray<SlotUpdateMessage>(source, "slot_update", true);
            }
            {
                hideVoxelUpdate = GetArray<HideVoxelsMessage>(source, "hide_voxel_update", true);
            }
            {
                bonusItems = GetArray<BonusItemMessage>(source, "bonus_items", true);
            }
            orderId = GetString(source, "order_id");
            
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            // orderId leads the header; a null orderId formats as an empty string, since
            // string.Format writes nothing for null arguments.
            return string.Format
            (
                "PurchaseResponse: orderId: {0};\n moneyUpdate: {1}\n slotUpdate: {2}\n hideVoxelUpdate: {3}\n bonusItems: {4}",
                orderId,
                SolleTo.Utils.ArrayUtils.ArrayToString(moneyUpdate, "\n\t"), 
                SolleTo.Utils.ArrayUtils.ArrayToString(slotUpdate, "\n\t"),
                SolleTo.Utils.ArrayUtils.ArrayToString(hideVoxelUpdate, "\n\t"),
                SolleTo.Utils.ArrayUtils.ArrayToString(bonusItems, "\n\t")
            );
        }
    }
}
