/*
 * Reads one member's score line; every key but pers_id is passed the extra true argument, and
 * scores and exp are doubles so fractional values are kept.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    /// <summary>
    /// A match member's score line; scores and exp arrive as numbers that may be fractional.
    /// </summary>
    public class MemberMessage : RemoteMessage
    {
        public string persId;
        public int side;
        public int kills;
        public int assists;
        /// <summary>
        /// A double, unlike kills, assists, points and series; TeamDataMessage also keeps scores as
        /// a double.
        /// </summary>
        public double scores;
        public int points;
        public int series;
        public double exp;

        public override void Deserialize(AmfObject source, bool silent)
        {
            persId = GetString(source, "pers_id");
            side = GetInt(source, "side", true);
            kills = GetInt(source, "kills", true);
            assists = GetInt(source, "assists", true);
            scores = GetDouble(source, "scores", true);
            points = GetInt(source, "points", true);
            series = GetInt(source, "series", true);
            exp = GetDouble(source, "exp", true);
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            // string.Format uses the current culture, so a fractional score or exp may print with
            // a comma as decimal separator on some systems.
            return string.Format("MemberMessage: persId: {0}; side: {1}; kills: {2}; assists: {3}; scores: {4}; points: {5}; series: {6}; exp: {7};", persId, side, kills, assists, scores, points, series, exp);
        }
    }
}
