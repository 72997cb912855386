/*
 * Reads a full snapshot of the match. The scalar fields are all passed the true argument, while
 * players and members are not; each element of the four arrays parses itself as its own message
 * type.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    /// <summary>
    /// The whole match: its id, stage and times, the players, their scores, team totals and capture
    /// points.
    /// </summary>
    public class SyncInstanceMessage : RemoteMessage
    {
        public string instanceId;
        public int stage;
        /// <summary>
        /// startTime and stageTime are doubles, like the other time values in these messages.
        /// </summary>
        public double startTime;
        public double stageTime;
        public PlayerMessage[] players;
        public MemberMessage[] members;
        public TeamDataMessage[] teamData;
        public CapturePointChangeMessage[] pointsUpdate;

        public override void Deserialize(AmfObject source, bool silent)
        {
            instanceId = GetString(source, "instance_id", true);
            stage = GetInt(source, "stage", true);
            startTime = GetDouble(source, "start_time", true);
            stageTime = GetDouble(source, "stage_time", true);
            players = GetArray<PlayerMessage>(source, "players");
            members = GetArray<MemberMessage>(source, "members");
            teamData = GetArray<TeamDataMessage>(source, "team_data", true);
            pointsUpdate = GetArray<CapturePointChangeMessage>(source, "points_update", true);
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            // Only the scalars are logged; players, members, team totals and capture points are
            // left out.
            return string.Format("SyncInstanceMessage: instanceId: {0}; stage: {1}; startTime: {2}; stageTime: {3};", instanceId, stage, startTime, stageTime);
        }
    }
}
