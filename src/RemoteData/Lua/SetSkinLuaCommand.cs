/*
 * Builds the set_skin request with one skin id. The payload is the same as BuySkinLuaCommand's;
 * only the command name differs.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    public class SetSkinLuaCommand : RemoteLuaCommand
    {
        private int skinId;

        public SetSkinLuaCommand(int skinId)
        {
            this.skinId = skinId;
            cmd = "set_skin";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = base.Serialize(silent);
            obj.Properties["skin_id"] = skinId;
            if (!silent)
            {
                Log.Online("SetSkinLuaCommand: skinId: {0};", skinId);
            }
            return obj;
        }
    }
}
