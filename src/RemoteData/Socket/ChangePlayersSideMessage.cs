/*
 * Reads a side change for the match: each element of stage_players becomes a StagePlayerMessage
 * that parses its own keys.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class ChangePlayersSideMessage : RemoteMessage
    {
        public StagePlayerMessage[] stagePlayers;

        public override void Deserialize(AmfObject source, bool silent)
        {
            stagePlayers = GetArray<StagePlayerMessage>(source, "stage_players");
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            // ToString leaves out every stage player, so the log shows only the message kind.
            return string.Format("ChangePlayersSideMessage: ;");
        }
    }
}
