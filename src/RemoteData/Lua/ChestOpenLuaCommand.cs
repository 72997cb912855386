using Interlace.Amf;

namespace RemoteData.Lua
{
    /// <summary>
    /// Opens the chest in a chest slot; money, when set, is the crystals paid to open it early.
    /// </summary>
    public class ChestOpenLuaCommand : RemoteLuaCommand
    {
        private int slotId;
        public int money;

        public ChestOpenLuaCommand(int slotId)
        {
            this.slotId = slotId;
            cmd = "chest_open";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            obj.Properties["slot_id"] = slotId;
            if (money > 0)
            {
                obj.Properties["money"] = money;
            }
            if (!silent)
            {
                Log.Online("ChestOpenLuaCommand: slotId: {0}; money: {1};", slotId, money);
            }
            return obj;
        }
    }
}
