/*
 * Decodes a starter pack id and a first-show time in whole seconds from an AMF reply, and turns
 * the time into a DateTime.
 */
using Interlace.Amf;
using System;

namespace RemoteData.Lua
{
    public class GetStarterpacksResponse : RemoteMessage
    {
        public int starterpackId;
        public int firstShowTime;

        /// <summary>
        /// Adds firstShowTime seconds to the Unix epoch midnight, built with DateTimeKind
        /// Unspecified. So 86400 gives exactly one day after the epoch, and a negative value gives
        /// a time before it.
        /// </summary>
        public DateTime FirstShowTime
        {
            get
            {
                DateTime start = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                return start.AddSeconds(firstShowTime);
            }
        }

        public GetStarterpacksResponse(int starterpackId, int firstShowTime)
        {
            this.starterpackId = starterpackId;
            this.firstShowTime = firstShowTime;
        }

        public GetStarterpacksResponse() {}
        
        /// <summary>
        /// Writes no log line, whatever silent is.
        /// </summary>
        public override void Deserialize(AmfObject source, bool silent)
        {
            starterpackId = GetInt(source, "starterpack_id", true);
            firstShowTime = GetInt(source, "first_show_time", true);
        }

        public override string ToString()
        {
            return string.Format("GetStarterpacksResponse: starterpack id: {0}; first show time: {1};", starterpackId, firstShowTime);
        }
    }
}
