/*
 * Decodes the server's reply to a hide-voxel purchase from an AMF object into two public arrays:
 * money updates and hide-voxel updates. Deserialize fills both fields first. Only after that, and
 * only when silent is false, does it log the ToString result.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    public class BuyHideVoxelResponse : RemoteMessage
    {
        public MoneyUpdateMessage[] moneyUpdate;
        public HideVoxelsMessage[] hideVoxelUpdate;

        public BuyHideVoxelResponse(MoneyUpdateMessage[] moneyUpdate, HideVoxelsMessage[] hideVoxelUpdate)
        {
            this.moneyUpdate = moneyUpdate;
            this.hideVoxelUpdate = hideVoxelUpdate;
        }

        public BuyHideVoxelResponse() {}

        public override void Deserialize(AmfObject source, bool silent)
        {
            {
                moneyUpdate = GetArray<MoneyUpdateMessage>(source, "money_update");
            }
            {
                hideVoxelUpdate = GetArray<HideVoxelsMessage>(source, "hide_voxel_update");
            }
            
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            // Each array is joined by ArrayToString with a newline-plus-tab separator, so every
            // element lands on its own indented line under its label.
            return string.Format("BuyHideVoxelResponse:\n moneyUpdate: {0}\n hideVoxelUpdate: {1}", 
                SolleTo.Utils.ArrayUtils.ArrayToString(moneyUpdate, "\n\t"), 
                SolleTo.Utils.ArrayUtils.ArrayToString(hideVoxelUpdate, "\n\t"));
        }
    }
}
