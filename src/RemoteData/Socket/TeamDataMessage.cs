/*
 * Reads one team's totals, an element of the team_data arrays in hit and sync messages; side is
 * read without the true argument, the counts with it.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    /// <summary>
    /// A team's totals in a team match.
    /// </summary>
    public class TeamDataMessage : RemoteMessage
    {
        public int side;
        public int points;
        public int kills;
        /// <summary>
        /// A double, matching MemberMessage.scores, so fractional totals are kept.
        /// </summary>
        public double scores;

        public override void Deserialize(AmfObject source, bool silent)
        {
            side = GetInt(source, "side");
            points = GetInt(source, "points", true);
            kills = GetInt(source, "kills", true);
            scores = GetDouble(source, "scores", true);
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("TeamDataMessage: side: {0}; points: {1}; kills: {2}; scores: {3};", side, points, kills, scores);
        }
    }
}
