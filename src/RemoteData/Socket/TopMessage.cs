/*
 * Reads one player's results line from an AMF object: the id under "pers_id", the place under
 * "pos", then kills, assists, scores and points. It logs all of them unless silent is set.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    /// <summary>
    /// A player's line in the final results: place (pos) and score.
    /// </summary>
    public class TopMessage : RemoteMessage
    {
        public string persId;
        public int pos;
        public int kills;
        public int assists;
        public double scores;
        public int points;

        public override void Deserialize(AmfObject source, bool silent)
        {
            persId = GetString(source, "pers_id");
            pos = GetInt(source, "pos");
            kills = GetInt(source, "kills", true);
            assists = GetInt(source, "assists", true);
            // scores is a double, unlike the int counters around it. string.Format prints it in
            // the current culture's number format, so the decimal separator can differ between
            // machines.
            scores = GetDouble(source, "scores", true);
            points = GetInt(source, "points", true);
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("TopMessage: persId: {0}; pos: {1}; kills: {2}; assists: {3}; scores: {4}; points: {5};", persId, pos, kills, assists, scores, points);
        }
    }
}
