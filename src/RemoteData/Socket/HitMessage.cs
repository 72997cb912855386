/*
 * Reads a hit that another player landed: the actor and target ids, the target's health and
 * armour, the actor's health, the headshot flag and attack side, plus score lines and team totals.
 * Only the scalar fields go into the log text; the arrays are left out.
 */
using Interlace.Amf;
using EvriNex.Models;

namespace RemoteData.Socket
{
    /// <summary>
    /// Another player (actor) hit target: target's health and armour after the hit, the actor's own
    /// health, and the score changes.
    /// </summary>
    public class HitMessage : RemoteMessage
    {
        public string actor;
        public int actor_health;
        public string target;
        public int health;
        public int armor;
        public bool isHeadshot;
        public AttackSide attackSide;
        public MemberMessage[] membersUpdate;
        public TeamDataMessage[] teamData;

        public override void Deserialize(AmfObject source, bool silent)
        {
            actor = GetString(source, "actor");
            actor_health = GetInt(source, "actor_health", true);
            target = GetString(source, "target");
            // health is read without the true argument, while actor_health and armor are passed
            // true.
            health = GetInt(source, "health");
            armor = GetInt(source, "armor", true);
            isHeadshot = GetBool(source, "is_headshot", true);
            // The integer is cast straight to AttackSide; C# does not check such a cast, so a
            // number with no named member still becomes an AttackSide value and prints as that
            // number.
            attackSide = (AttackSide)GetInt(source, "attack_side", true);
            membersUpdate = GetArray<MemberMessage>(source, "members_update", true);
            teamData = GetArray<TeamDataMessage>(source, "team_data", true);
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("HitMessage: actor: {0}; actor_health: {1}; target: {2}; health: {3}; armor: {4}; isHeadshot: {5}; attackSide: {6};", actor, actor_health, target, health, armor, isHeadshot, attackSide);
        }
    }
}
