/*
 * Builds the slot_swap request from two string slot ids, sent as from_slot_id and to_slot_id.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    /// <summary>
    /// Swaps the contents of two slots; the reply is a SlotSwapResponse.
    /// </summary>
    public class SlotSwapLuaCommand : RemoteLuaCommand
    {
        private string fromSlotId;
        private string toSlotId;

        /// <summary>
        /// Nothing here checks that the two ids differ or are non-null.
        /// </summary>
        public SlotSwapLuaCommand(string fromSlotId, string toSlotId)
        {
            this.fromSlotId = fromSlotId;
            this.toSlotId = toSlotId;
            cmd = "slot_swap";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            obj.Properties["from_slot_id"] = fromSlotId;
            obj.Properties["to_slot_id"] = toSlotId;
            if (!silent)
            {
                Log.Online("SlotSwapLuaCommand: fromSlotId: {0}; toSlotId: {1};", fromSlotId, toSlotId);
            }
            return obj;
        }
    }
}
