/*
 * Reads the answer to the client's own hit: one TargetHitResponse per target, the shooter's
 * health, changed slots, score lines and team totals.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    /// <summary>
    /// The reply to a hit: each target's result, the shooter's health, worn slots and score changes.
    /// </summary>
    public class HitResponseMessage : RemoteMessage
    {
        public TargetHitResponse[] target;
        public int health;
        public SlotMessage[] slotUpdate;
        public MemberMessage[] membersUpdate;
        public TeamDataMessage[] teamData;

        public override void Deserialize(AmfObject source, bool silent)
        {
            // target is the only key here read without the true argument; it holds an array
            // despite its singular name.
            target = GetArray<TargetHitResponse>(source, "target");
            health = GetInt(source, "health", true);
            slotUpdate = GetArray<SlotMessage>(source, "slot_update", true);
            membersUpdate = GetArray<MemberMessage>(source, "members_update", true);
            teamData = GetArray<TeamDataMessage>(source, "team_data", true);
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            // Only health is logged; none of the arrays appear.
            return string.Format("HitResponseMessage: health: {0};", health);
        }
    }
}
