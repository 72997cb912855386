/*
 * Builds the ad_view command. Base serialization supplies cmd, ts, sig and the session keys, then
 * chest_pos is added and, unless silent, logged.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    /// <summary>
    /// Reports a watched advert; chest_pos names the place it was offered.
    /// </summary>
    public class AdViewLuaCommand : RemoteLuaCommand
    {
        private string chestPos;

        public AdViewLuaCommand(string chestPos)
        {
            this.chestPos = chestPos;
            cmd = "ad_view";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            // Base first: it computes sig from the cmd set in the constructor.
            AmfObject obj = base.Serialize(silent);
            obj.Properties["chest_pos"] = chestPos;
            if (!silent)
            {
                Log.Online("AdViewLuaCommand: chestPos: {0};", chestPos);
            }
            return obj;
        }
    }
}
