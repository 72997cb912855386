/*
 * Reads the answer to the client's own projectile hit: the same four lists as
 * ProjectileHitMessage, without actor or weapon_id, all passed the true argument.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class ProjectileHitResponseMessage : RemoteMessage
    {
        public PlayerDamageMessage[] playersDamageList;
        public VoxelChangeMessage[] voxelChangeList;
        public MemberMessage[] membersUpdate;
        public TeamDataMessage[] teamData;

        public override void Deserialize(AmfObject source, bool silent)
        {
            playersDamageList = GetArray<PlayerDamageMessage>(source, "players_damage_list", true);
            voxelChangeList = GetArray<VoxelChangeMessage>(source, "voxel_change_list", true);
            membersUpdate = GetArray<MemberMessage>(source, "members_update", true);
            teamData = GetArray<TeamDataMessage>(source, "team_data", true);
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            // Only the message kind is logged, none of the lists.
            return string.Format("ProjectileHitResponseMessage: ;");
        }
    }
}
