/*
 * Holds the server's reply to a BuyArtikul purchase as five arrays: money, slot, voxel-hiding,
 * bonus-item and skill updates. Deserialize fills each array from its own snake_case key in an AMF
 * object, then logs the ToString text unless called silently.
 */
using SolleTo.Utils;
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class BuyArtikulResponse : RemoteMessage
    {

        /// <summary>
        /// Изменения в деньгах.
        /// </summary>
        public MoneyUpdateMessage[] moneyUpdate;

        /// <summary>
        /// Изменения в предметах.
        /// </summary>
        public SlotUpdateMessage[] slotUpdate;

        /// <summary>
        /// Необходимо скрыть воксели на стороне клиента.
        /// </summary>
        public HideVoxelsMessage[] hideVoxelUpdate;

        /// <summary>
        /// Неизвестные предметы.
        /// </summary>
        public BonusItemMessage[] bonusItems;
        
        /// <summary>
        /// Список скилов колеса
        /// </summary>
        public SkillMessage[] skillsCacheUpdate;

        /// <summary>
        /// Sets only the money and slot arrays, so the voxel, bonus and skill arrays stay null.
        /// </summary>
        public BuyArtikulResponse(MoneyUpdateMessage[] moneyUpdate, SlotUpdateMessage[] slotUpdate)
        {
            this.moneyUpdate = moneyUpdate;
            this.slotUpdate = slotUpdate;
        }

        /// <summary>
        /// Leaves every array null so that Deserialize can fill them from a received AMF object.
        /// </summary>
        public BuyArtikulResponse()
        {
        }

        public override void Deserialize(AmfObject source, bool silent)
        {
            moneyUpdate = GetArray<MoneyUpdateMessage>(source, "money_update");
            slotUpdate = GetArray<SlotUpdateMessage>(source, "slot_update");
            // The last three keys are read with an extra true argument that the money and slot
            // reads do not pass.
            hideVoxelUpdate = GetArray<HideVoxelsMessage>(source, "hide_voxel_update", true);
            bonusItems = GetArray<BonusItemMessage>(source, "bonus_items", true);
            skillsCacheUpdate = GetArray<SkillMessage>(source, "skills_cache_update", true);

            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            // Each array is joined with a newline-and-tab separator, so every element lands on its
            // own indented line under its field label.
            return
                string.Format(
                    "BuyArtikulResponse:\n moneyUpdate: {0}\n slotUpdate: {1}\n hideVoxelUpdate: {2}\n bonusItems: {3}\n skillsCacheUpdate: {4}",
                    ArrayUtils.ArrayToString(moneyUpdate, "\n\t"), ArrayUtils.ArrayToString(slotUpdate, "\n\t"),
                    ArrayUtils.ArrayToString(hideVoxelUpdate, "\n\t"), ArrayUtils.ArrayToString(bonusItems, "\n\t"), ArrayUtils.ArrayToString(skillsCacheUpdate, "\n\t"));
        }
    }
}
