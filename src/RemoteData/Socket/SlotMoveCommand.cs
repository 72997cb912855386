/*
 * Builds the outgoing slot_move command, which moves count of an article from one slot to another;
 * Serialize adds the four values to the base object and logs them unless silent.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class SlotMoveCommand : RemoteCommand
    {
        private int artikulId;
        private string fromSlotId;
        private string toSlotId;
        private int count;

        public SlotMoveCommand(int artikulId, string fromSlotId, string toSlotId, int count)
        {
            this.artikulId = artikulId;
            this.fromSlotId = fromSlotId;
            this.toSlotId = toSlotId;
            this.count = count;
            cmd = "slot_move";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            // Keys set below overwrite any same-named key from base.Serialize.
            AmfObject obj = base.Serialize(silent);
            obj.Properties["artikul_id"] = artikulId;
            obj.Properties["from_slot_id"] = fromSlotId;
            obj.Properties["to_slot_id"] = toSlotId;
            // The wire key is cnt, as in CraftResultCommand.
            obj.Properties["cnt"] = count;
            if (!silent)
            {
                Log.Online("SlotMoveCommand: artikulId: {0}; fromSlotId: {1}; toSlotId: {2}; count: {3};", artikulId, fromSlotId, toSlotId, count);
            }
            return obj;
        }
    }
}
