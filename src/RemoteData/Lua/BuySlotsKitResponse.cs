/*
 * Decodes a slots-kit purchase reply from an AMF object: money updates, the slot kits and an
 * integer currentSlotKit, read in that order. The optional log line comes only after all three are
 * set.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    public class BuySlotsKitResponse : RemoteMessage
    {
        public MoneyUpdateMessage[] moneyUpdate;
        public SlotKitMessage[] slotsKit;
        public int currentSlotKit;

        /// <summary>
        /// Sets only currentSlotKit; moneyUpdate and slotsKit stay null until Deserialize runs.
        /// </summary>
        public BuySlotsKitResponse(int currentSlotKit)
        {
            this.currentSlotKit = currentSlotKit;
        }

        public BuySlotsKitResponse() {}

        public override void Deserialize(AmfObject source, bool silent)
        {
            {
                // Both array reads pass true as a third argument, while the int read under
                // current_slot_kit does not.
                moneyUpdate = GetArray<MoneyUpdateMessage>(source, "money_update", true);
            }
            {
                slotsKit = GetArray<SlotKitMessage>(source, "slots_kit", true);
            }
            currentSlotKit = GetInt(source, "current_slot_kit");    
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("BuySlotsKitResponse: currentSlotKit: {0};\n moneyUpdate: {1}\n slotsKit: {2}", currentSlotKit,
                SolleTo.Utils.ArrayUtils.ArrayToString(moneyUpdate, "\n\t"), 
                SolleTo.Utils.ArrayUtils.ArrayToString(slotsKit, "\n\t"));
        }
    }
}
