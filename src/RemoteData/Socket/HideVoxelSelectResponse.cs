/*
 * Holds a reply message carrying hide-voxel updates read from the hide_voxel_update key, logged
 * through ToString unless Deserialize is called silently.
 */
namespace RemoteData.Socket
{
    using System;
    using SolleTo.Utils;
    using Interlace.Amf;

    public class HideVoxelSelectResponse : RemoteMessage
    {
        public HideVoxelsMessage[] hideVoxelUpdate;

        public HideVoxelSelectResponse()
        {
        }

        public override void Deserialize(AmfObject source, bool silent)
        {
            // Unlike BuyHideVoxelResponse, this read passes a third argument of true to GetArray
            // for the same key.
            hideVoxelUpdate = GetArray<HideVoxelsMessage>(source, "hide_voxel_update", true);

            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        override public String ToString()
        {
            return String.Format("HideVoxelSelectResponse:\n hideVoxelUpdate: {0}",
                SolleTo.Utils.ArrayUtils.ArrayToString(hideVoxelUpdate, "\n\t"));
        }
    }
}
