/*
 * Builds the outgoing slot_select command carrying one slot id; the constructor sets cmd and
 * Serialize adds slot_id to the base object.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class SlotSelectCommand : RemoteCommand
    {
        private string slotId;

        public SlotSelectCommand(string slotId)
        {
            this.slotId = slotId;
            cmd = "slot_select";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            obj.Properties["slot_id"] = slotId;
            if (!silent)
            {
                // Logs only when silent is false; base.Serialize is given the same flag.
                Log.Online("SlotSelectCommand: slotId: {0};", slotId);
            }
            return obj;
        }
    }
}
