/*
 * Reads that a player left the match, identified only by pers_id, and logs it unless silent.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class PlayerExitMessage : RemoteMessage
    {
        public string persId;

        public override void Deserialize(AmfObject source, bool silent)
        {
            // The single key is read without the true argument.
            persId = GetString(source, "pers_id");
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("PlayerExitMessage: persId: {0};", persId);
        }
    }
}
