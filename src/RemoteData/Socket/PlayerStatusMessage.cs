/*
 * Reads one element of players_update, as listed by PlayersUpdateMessage. pers_id and the nested
 * position and rotation are read without the true argument; everything else is passed true,
 * including skill_ids, which GetInts reads as an int array.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    /// <summary>
    /// One player's state in players_update: position, rotation, action, time (ms since the match
    /// loaded), health, armour, held article and active skills.
    /// </summary>
    public class PlayerStatusMessage : RemoteMessage
    {
        public string persId;
        public VectorMessage position;
        public VectorMessage rotation;
        public int action;
        public double time;
        public int health;
        public int armor;
        public int selectedArtikulId;
        public int[] SkillIds;

        public override void Deserialize(AmfObject source, bool silent)
        {
            persId = GetString(source, "pers_id");
            position = GetMessage<VectorMessage>(source, "position");
            rotation = GetMessage<VectorMessage>(source, "rotation");
            action = GetInt(source, "action", true);
            // time is a double; per the summary it counts milliseconds from match load, so an hour
            // into a match it reaches about 3,600,000.
            time = GetDouble(source, "time", true);
            health = GetInt(source, "health", true);
            armor = GetInt(source, "armor", true);
            selectedArtikulId = GetInt(source, "selected_artikul_id", true);
            SkillIds = GetInts(source, "skill_ids", true);
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            // Position, rotation and skill ids are left out of the log text.
            return string.Format("PlayerStatusMessage: persId: {0}; action: {1}; time: {2}; health: {3}; armor: {4}; selectedArtikulId: {5};", persId, action, time, health, armor, selectedArtikulId);
        }
    }
}
