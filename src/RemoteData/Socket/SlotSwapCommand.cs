/*
 * Builds the outgoing slot_swap command naming two slots; unlike SlotMoveCommand it sends no
 * article id or count.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class SlotSwapCommand : RemoteCommand
    {
        private string fromSlotId;
        private string toSlotId;

        public SlotSwapCommand(string fromSlotId, string toSlotId)
        {
            this.fromSlotId = fromSlotId;
            this.toSlotId = toSlotId;
            cmd = "slot_swap";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            // Slot ids go out as given; the same id for both is not rejected here.
            obj.Properties["from_slot_id"] = fromSlotId;
            obj.Properties["to_slot_id"] = toSlotId;
            if (!silent)
            {
                Log.Online("SlotSwapCommand: fromSlotId: {0}; toSlotId: {1};", fromSlotId, toSlotId);
            }
            return obj;
        }
    }
}
