/*
 * Reads a player joining: the nested player object becomes a PlayerMessage, which reads its own
 * keys.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class PlayerInMessage : RemoteMessage
    {
        public PlayerMessage player;

        public override void Deserialize(AmfObject source, bool silent)
        {
            player = GetMessage<PlayerMessage>(source, "player");
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            // The joining player's fields are left out of this text.
            return string.Format("PlayerInMessage: ;");
        }
    }
}
