/*
 * Reads a single integer packet count from the server under the key packets and logs it unless
 * silent. The one-argument constructor sets the count directly.
 */
namespace RemoteData.Socket
{
    using Interlace.Amf;

    public class MapSyncResponse : RemoteMessage
    {
        public int packets = 0;

        public MapSyncResponse(int packets)
        {
            this.packets = packets;
        }

        public MapSyncResponse()
        {
        }

        public override void Deserialize(AmfObject source, bool silent)
        {
            this.packets = this.GetInt(source, "packets", false);
            if (!silent)
            {
                Log.Online(this.ToString(), new object[0]);
            }
        }

        public override string ToString()
        {
            // For example, a count of 3 gives "MapSyncResponse: packets: 3;".
            return string.Format("MapSyncResponse: packets: {0};", this.packets);
        }
    }
}
