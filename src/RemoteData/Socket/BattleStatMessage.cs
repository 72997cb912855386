/*
 * Reads a match score in which every key is optional, so a message lacking kills, assists and
 * scores reads as 0, 0 and 0 instead of failing.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    /// <summary>
    /// The player's score in the match.
    /// </summary>
    public class BattleStatMessage : RemoteMessage
    {
        public int kills;
        public int assists;
        public double scores;

        public override void Deserialize(AmfObject source, bool silent)
        {
            kills = GetInt(source, "kills", true);
            assists = GetInt(source, "assists", true);
            scores = GetDouble(source, "scores", true);
            if (!silent)
            {
                // Logs through ToString, so the log text always matches what ToString returns.
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("BattleStatMessage: kills: {0}; assists: {1}; scores: {2};", kills, assists, scores);
        }
    }
}
