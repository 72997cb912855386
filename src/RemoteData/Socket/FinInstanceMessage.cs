/*
 * Marks the end of a match; Deserialize reads no keys from the source and only logs, unless
 * silent.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    /// <summary>
    /// The match is over (no keys).
    /// </summary>
    public class FinInstanceMessage : RemoteMessage
    {

        public override void Deserialize(AmfObject source, bool silent)
        {
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("FinInstanceMessage: ;");
        }
    }
}
