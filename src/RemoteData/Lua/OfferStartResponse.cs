/*
 * Decodes the double started from an offer-start reply in an AMF object and logs it unless silent
 * is true.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    public class OfferStartResponse : RemoteMessage
    {
        public double started;

        public OfferStartResponse(double started)
        {
            this.started = started;
        }

        public OfferStartResponse() {}

        public override void Deserialize(AmfObject source, bool silent)
        {
            started = GetDouble(source, "started");
            
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            // Formatted with the current culture, like the other doubles in these replies.
            return string.Format("OfferStartResponse: started: {0};", started);
        }
    }
}
