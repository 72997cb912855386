/*
 * Reads a death: pers_id names who died, and members_update, passed the extra true argument, holds
 * the MemberMessage score lines that changed.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    /// <summary>
    /// A player died; members_update carries the changed scores.
    /// </summary>
    public class DeathMessage : RemoteMessage
    {
        public string persId;
        public MemberMessage[] membersUpdate;

        public override void Deserialize(AmfObject source, bool silent)
        {
            persId = GetString(source, "pers_id");
            membersUpdate = GetArray<MemberMessage>(source, "members_update", true);
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            // Only persId is logged; the score lines are not part of this text.
            return string.Format("DeathMessage: persId: {0};", persId);
        }
    }
}
