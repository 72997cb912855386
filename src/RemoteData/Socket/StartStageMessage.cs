using Interlace.Amf;

namespace RemoteData.Socket
{
    /// <summary>
    /// A new stage of the match: its number, its start time and where the players go.
    /// </summary>
    public class StartStageMessage : RemoteMessage
    {
        public int stage;
        public double started;
        public StagePlayerMessage[] stagePlayers;

        public override void Deserialize(AmfObject source, bool silent)
        {
            stage = GetInt(source, "stage");
            started = GetDouble(source, "started");
            stagePlayers = GetArray<StagePlayerMessage>(source, "stage_players", true);
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("StartStageMessage: stage: {0}; started: {1};", stage, started);
        }
    }
}
