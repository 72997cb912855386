/*
 * Reads one element of ChangePlayersSideMessage's stage_players: the player's id and side, and
 * position and rotation when the player was moved.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    /// <summary>
    /// A player's side at a stage change and, when moved, the position and rotation.
    /// </summary>
    public class StagePlayerMessage : RemoteMessage
    {
        public string persId;
        public int side;
        public VectorMessage position;
        public VectorMessage rotation;

        public override void Deserialize(AmfObject source, bool silent)
        {
            persId = GetString(source, "pers_id");
            side = GetInt(source, "side");
            // position and rotation are passed the true argument, unlike pers_id and side.
            position = GetMessage<VectorMessage>(source, "position", true);
            rotation = GetMessage<VectorMessage>(source, "rotation", true);
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            // Position and rotation are not logged.
            return string.Format("StagePlayerMessage: persId: {0}; side: {1};", persId, side);
        }
    }
}
