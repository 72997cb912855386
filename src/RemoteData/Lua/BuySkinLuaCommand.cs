/*
 * Builds the buy_skin request carrying one skin id. It has the same payload as SetSkinLuaCommand
 * and differs only in the command name.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    public class BuySkinLuaCommand : RemoteLuaCommand
    {
        private int skinId;

        public BuySkinLuaCommand(int skinId)
        {
            this.skinId = skinId;
            cmd = "buy_skin";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            obj.Properties["skin_id"] = skinId;
            if (!silent)
            {
                Log.Online("BuySkinLuaCommand: skinId: {0};", skinId);
            }
            return obj;
        }
    }
}
