/*
 * Decodes the double start_time from a chest-start reply and logs it unless silent is set.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    public class ChestStartResponse : RemoteMessage
    {
        public double startTime;

        public ChestStartResponse(double startTime)
        {
            this.startTime = startTime;
        }

        public ChestStartResponse() {}

        public override void Deserialize(AmfObject source, bool silent)
        {
            startTime = GetDouble(source, "start_time");
            
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            // The double is formatted with the current culture, so the decimal separator can vary
            // between machines.
            return string.Format("ChestStartResponse: startTime: {0};", startTime);
        }
    }
}
