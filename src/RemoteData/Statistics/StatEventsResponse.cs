/*
 * Holds a reply message with no fields: Deserialize reads nothing from the AMF object and only
 * logs a fixed label unless silent.
 */
namespace RemoteData.Statistics
{
    using Interlace.Amf;

    public class StatEventsResponse : RemoteMessage
    {
        public StatEventsResponse()
        {
        }

        public override void Deserialize(AmfObject source, bool silent)
        {
            if (!silent)
                Log.Online(ToString());
        }

        public override string ToString()
        {
            return "StatEventsResponse:";
        }
    }
}
