/*
 * Reads one team's final results from an AMF object, namely its side number and the player entries
 * under "top", then logs a one-line summary unless silent is set.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    /// <summary>
    /// The final results of one team.
    /// </summary>
    public class TeamTopMessage : RemoteMessage
    {
        public int side;
        public TopMessage[] top;

        public override void Deserialize(AmfObject source, bool silent)
        {
            side = GetInt(source, "side", true);
            top = GetArray<TopMessage>(source, "top");
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            // Only side is printed; the entries in top are left out of this text.
            return string.Format("TeamTopMessage: side: {0};", side);
        }
    }
}
