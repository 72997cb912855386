/*
 * Holds a purchase reply carrying money updates and hide-voxel updates, filled from an AMF object
 * by Deserialize. Deserialize reads the two arrays under their wire keys and, unless silent, logs
 * the ToString dump. The two-argument constructor sets both arrays directly, skipping Deserialize.
 */
namespace RemoteData.Socket
{
    using System;
    using SolleTo.Utils;
    using Interlace.Amf;

    public class BuyHideVoxelResponse : RemoteMessage
    {
        public MoneyUpdateMessage[] moneyUpdate;

        public HideVoxelsMessage[] hideVoxelUpdate;

        public BuyHideVoxelResponse()
        {
        }

        public BuyHideVoxelResponse(MoneyUpdateMessage[] moneyUpdate, HideVoxelsMessage[] hideVoxelUpdate)
        {
            this.moneyUpdate = moneyUpdate;
            this.hideVoxelUpdate = hideVoxelUpdate;
        }

        public override void Deserialize(AmfObject source, bool silent)
        {
            moneyUpdate = GetArray<MoneyUpdateMessage>(source, "money_update");
            hideVoxelUpdate = GetArray<HideVoxelsMessage>(source, "hide_voxel_update");

            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        override public String ToString()
        {
            // Each array is joined with a newline-and-tab separator, so its entries appear
            // indented under their label.
            return String.Format("BuyHideVoxelResponse:\n moneyUpdate: {0}\n hideVoxelUpdate: {1}",
                                 ArrayUtils.ArrayToString(moneyUpdate, "\n\t"), ArrayUtils.ArrayToString(hideVoxelUpdate, "\n\t"));
        }
    }
}
