/*
 * Reads a sale's id, start time and duration, all as ints, from a server reply. Deserialize logs
 * nothing; ToString gives the one-line form of the three values.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    /// <summary>
    /// A sale's start time and duration as the server sets them.
    /// </summary>
    public class SaleMessage : RemoteMessage
    {
        public int saleId;
        public int startTime;
        public int duration;

        public override void Deserialize(AmfObject source, bool silent)
        {
            saleId = GetInt(source, "sale_id");
            startTime = GetInt(source, "start_time");
            duration = GetInt(source, "duration");
        }

        public override string ToString()
        {
            return string.Format("SaleMessage: saleId: {0}; startTime: {1}; duration: {2};", saleId, startTime, duration);
        }
    }
}
