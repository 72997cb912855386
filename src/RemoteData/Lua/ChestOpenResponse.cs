/*
 * Decodes the reply to opening a chest from an AMF object: slot updates, money updates, hide-voxel
 * updates and bonus items. The four arrays are read in turn. Then, unless silent is set, ToString
 * sends all of them to the online log, each element on its own indented line.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    public class ChestOpenResponse : RemoteMessage
    {
        public SlotUpdateMessage[] slotUpdate;
        public MoneyUpdateMessage[] moneyUpdate;
        public HideVoxelsMessage[] hideVoxelUpdate;
        public BonusItemMessage[] bonusItems;

        /// <summary>
        /// Sets slotUpdate alone; the other three arrays remain null until Deserialize.
        /// </summary>
        public ChestOpenResponse(SlotUpdateMessage[] slotUpdate)
        {
            this.slotUpdate = slotUpdate;
        }

        public ChestOpenResponse() {}

        public override void Deserialize(AmfObject source, bool silent)
        {
            {
                slotUpdate = GetArray<SlotUpdateMessage>(source, "slot_update");
            }
            {
                // Only slot_update is read without the extra true argument; the other three keys
                // pass it.
                moneyUpdate = GetArray<MoneyUpdateMessage>(source, "money_update", true);
            }
            {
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
            return string.Format("ChestOpenResponse:\n slotUpdate: {0}\n moneyUpdate: {1}\n hideVoxelUpdate: {2}\n bonusItems: {3}",
                SolleTo.Utils.ArrayUtils.ArrayToString(slotUpdate, "\n\t"),
                SolleTo.Utils.ArrayUtils.ArrayToString(moneyUpdate, "\n\t"),
                SolleTo.Utils.ArrayUtils.ArrayToString(hideVoxelUpdate, "\n\t"),
                SolleTo.Utils.ArrayUtils.ArrayToString(bonusItems, "\n\t")
            );
        }
    }
}
