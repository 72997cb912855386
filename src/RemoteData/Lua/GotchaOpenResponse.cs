/*
 * Decodes the reply to opening a gotcha from an AMF object into five scalars and five update
 * arrays. The scalars gotchaId, finalTime, count, bonusId and bonusIdOpen are read first. Then
 * come the money, slot, hide-voxel, bonus item and skin arrays. Once every field is set, the
 * ToString text is sent to the online log unless silent is true.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    public class GotchaOpenResponse : RemoteMessage
    {
        public int gotchaId;
        public double finalTime;
        public int count;
        public int bonusId;
        public int bonusIdOpen;
        public MoneyUpdateMessage[] moneyUpdate;
        public SlotUpdateMessage[] slotUpdate;
        public HideVoxelsMessage[] hideVoxelUpdate;
        public BonusItemMessage[] bonusItems;
        public SkinUpdateMessage[] skinUpdate;

        /// <summary>
        /// Sets all five scalars and three arrays, leaving hideVoxelUpdate and bonusItems null.
        /// </summary>
        public GotchaOpenResponse(int gotchaId, double finalTime, int count, int bonusId, int bonusIdOpen, MoneyUpdateMessage[] moneyUpdate, SlotUpdateMessage[] slotUpdate, SkinUpdateMessage[] skinUpdate)
        {
            this.gotchaId = gotchaId;
            this.finalTime = finalTime;
            this.count = count;
            this.bonusId = bonusId;
            this.bonusIdOpen = bonusIdOpen;
            this.moneyUpdate = moneyUpdate;
            this.slotUpdate = slotUpdate;
            this.skinUpdate = skinUpdate;
        }

        public GotchaOpenResponse() {}

        public override void Deserialize(AmfObject source, bool silent)
        {
            gotchaId = GetInt(source, "gotcha_id");
            // finalTime is read as a double while the other four scalars are ints.
            finalTime = GetDouble(source, "final_time");
            count = GetInt(source, "count");
            bonusId = GetInt(source, "bonus_id");
            bonusIdOpen = GetInt(source, "bonus_id_open");
            {
                moneyUpdate = GetArray<MoneyUpdateMessage>(source, "money_update");
            }
            {
                slotUpdate = GetArray<SlotUpdateMessage>(source, "slot_update");
            }
            {
                // Of the five arrays, only hide_voxel_update and bonus_items pass true as a third
                // argument.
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

        public override string ToString()
        {
            // There are ten placeholders. {0} to {4} take the scalars on the header line, and {5}
            // to {9} take the arrays, one labelled line each, so argument order must match.
            return string.Format
            (
                "GotchaOpenResponse: gotchaId: {0}; finalTime: {1}; count: {2}; bonusId: {3}; bonusIdOpen: {4};\n moneyUpdate: {5}\n slotUpdate: {6}\n hideVoxelUpdate: {7}\n bonusItems: {8}\n skinUpdate: {9}",
                gotchaId,
                finalTime,
                count,
                bonusId,
                bonusIdOpen,
                SolleTo.Utils.ArrayUtils.ArrayToString(moneyUpdate, "\n\t"), 
                SolleTo.Utils.ArrayUtils.ArrayToString(slotUpdate, "\n\t"),
                SolleTo.Utils.ArrayUtils.ArrayToString(hideVoxelUpdate, "\n\t"),
                SolleTo.Utils.ArrayUtils.ArrayToString(bonusItems, "\n\t"),
                SolleTo.Utils.ArrayUtils.ArrayToString(skinUpdate, "\n\t")
            );
        }
    }
}
