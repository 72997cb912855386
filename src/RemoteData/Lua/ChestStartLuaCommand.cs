/*
 * Builds the chest_start request with one slot id. Here the slot id is an int, unlike the string
 * slot ids used by the slot, loot and voxel messages.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    /// <summary>
    /// Starts unlocking the chest in a chest slot.
    /// </summary>
    public class ChestStartLuaCommand : RemoteLuaCommand
    {
        private int slotId;

        public ChestStartLuaCommand(int slotId)
        {
            this.slotId = slotId;
            cmd = "chest_start";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            obj.Properties["slot_id"] = slotId;
            if (!silent)
            {
                Log.Online("ChestStartLuaCommand: slotId: {0};", slotId);
            }
            return obj;
        }
    }
}
