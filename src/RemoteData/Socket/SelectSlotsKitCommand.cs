/*
 * Builds the select_slots_kit request, which sends the chosen kit slot id under kit_slot_id
 * together with cmd, ts and sig, and logs ToString unless silent is true.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class SelectSlotsKitCommand : RemoteCommand
    {
        private readonly int kitSlotId;

        /// <summary>
        /// The slot id is not checked, so any integer, including zero or a negative value, reaches
        /// the payload as given.
        /// </summary>
        public SelectSlotsKitCommand(int kitSlotId)
        {
            this.kitSlotId = kitSlotId;
            this.cmd = "select_slots_kit";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = GetAmfObject();
            obj.Properties["kit_slot_id"] = kitSlotId;
            obj.Properties["cmd"] = cmd;
            obj.Properties["ts"] = ts;
            obj.Properties["sig"] = sig;
            if (!silent)
                Log.Online(ToString());
            return obj;
        }

        public override string ToString()
        {
            return string.Format("SelectSlotsKitCommand: kitSlotId: {0};",
                kitSlotId);
        }
    }
}
