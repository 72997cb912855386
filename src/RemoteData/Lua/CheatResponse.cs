/*
 * Decodes the reply to a cheat request: a float expAcc plus money and slot update arrays, read
 * from an AMF object and logged unless silent is set.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    public class CheatResponse : RemoteMessage
    {
        public float expAcc;
        public MoneyUpdateMessage[] moneyUpdate;
        public SlotUpdateMessage[] slotUpdate;

        /// <summary>
        /// Only a parameterless constructor exists, so every field stays at its default (0 or null)
        /// until Deserialize runs.
        /// </summary>
        public CheatResponse() {}

        public override void Deserialize(AmfObject source, bool silent)
        {
            expAcc = GetFloat(source, "exp_acc");
            {
                // money_update gets the extra true argument; slot_update does not.
                moneyUpdate = GetArray<MoneyUpdateMessage>(source, "money_update", true);
            }
            {
                slotUpdate = GetArray<SlotUpdateMessage>(source, "slot_update");
            }
            
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString() {
            return string.Format("CheatResponse: expAcc: {0}\n moneyUpdate: {1}\n slotUpdate: {2}", expAcc,
                SolleTo.Utils.ArrayUtils.ArrayToString(moneyUpdate, "\n\t"), 
                SolleTo.Utils.ArrayUtils.ArrayToString(slotUpdate, "\n\t"));
        }
    }
}
