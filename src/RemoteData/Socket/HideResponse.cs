/*
 * Receives voxel-hiding updates from the server as an array of HideVoxelsMessage read from
 * hide_voxel_update, and logs them unless silent.
 */
namespace RemoteData.Socket
{
    using SolleTo.Utils;
    using Interlace.Amf;

    public class HideResponse : RemoteMessage
    {
        public HideVoxelsMessage[] hideVoxelUpdate;

        public HideResponse()
        {
        }

        public override void Deserialize(AmfObject source, bool silent)
        {
            this.hideVoxelUpdate = this.GetArray<HideVoxelsMessage>(source, "hide_voxel_update", true);
            if (!silent)
            {
                Log.Online(this.ToString(), new object[0]);
            }
        }

        public override string ToString()
        {
            // The array is printed after its heading with a newline-and-tab separator.
            return string.Format("HideResponse:\n hideVoxelUpdate: {0}", ArrayUtils.ArrayToString(this.hideVoxelUpdate, "\n\t"));
        }
    }
}
