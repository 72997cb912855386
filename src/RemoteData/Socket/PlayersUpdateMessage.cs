/*
 * Reads a batch of player states: each element of players becomes a PlayerStatusMessage that
 * parses its own keys.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class PlayersUpdateMessage : RemoteMessage
    {
        public PlayerStatusMessage[] players;

        public override void Deserialize(AmfObject source, bool silent)
        {
            players = GetArray<PlayerStatusMessage>(source, "players");
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            // Only the message kind is logged.
            return string.Format("PlayersUpdateMessage: ;");
        }
    }
}
