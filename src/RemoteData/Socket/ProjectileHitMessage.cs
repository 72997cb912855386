/*
 * Reads another player's projectile hit: who fired, with which weapon, and lists of damaged
 * players, changed voxels, score lines and team totals. The shape matches
 * ProjectileHitResponseMessage plus actor and weapon_id.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    /// <summary>
    /// Another player's projectile hit: damaged players, destroyed voxels and score changes.
    /// </summary>
    public class ProjectileHitMessage : RemoteMessage
    {
        public string actor;
        public int weaponId;
        public PlayerDamageMessage[] playersDamageList;
        public VoxelChangeMessage[] voxelChangeList;
        public MemberMessage[] membersUpdate;
        public TeamDataMessage[] teamData;

        public override void Deserialize(AmfObject source, bool silent)
        {
            // actor is the only key read without the true argument.
            actor = GetString(source, "actor");
            weaponId = GetInt(source, "weapon_id", true);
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
            // The four lists are left out of the log text.
            return string.Format("ProjectileHitMessage: actor: {0}; weaponId: {1};", actor, weaponId);
        }
    }
}
