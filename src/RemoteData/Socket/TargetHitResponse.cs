/*
 * Describes one hit on a target identified by a string id: damage, remaining health, a headshot
 * flag, armor and a passedSkill value. Deserialize reads each field with the flag false, taking
 * the id as a string and the headshot as a bool. It then logs the result unless silent.
 */
namespace RemoteData.Socket
{
    using Interlace.Amf;

    public class TargetHitResponse : RemoteMessage
    {
        /// <summary>
        /// targetPersId stays null until Deserialize or the six-argument constructor sets it.
        /// </summary>
        public string targetPersId = null;
        public int damage = 0;
        public int health = 0;
        public bool isHeadshot = false;
        public int armor = 0;
        public int passedSkill = 0;

        public TargetHitResponse(string targetPersId, int damage, int health, bool isHeadshot, int armor, int passedSkill)
        {
            this.targetPersId = targetPersId;
            this.damage = damage;
            this.health = health;
            this.isHeadshot = isHeadshot;
            this.armor = armor;
            this.passedSkill = passedSkill;
        }

        public TargetHitResponse()
        {
        }

        public override void Deserialize(AmfObject source, bool silent)
        {
            this.targetPersId = this.GetString(source, "target_pers_id", false);
            this.damage = this.GetInt(source, "damage", false);
            this.health = this.GetInt(source, "health", false);
            this.isHeadshot = this.GetBool(source, "is_headshot", false);
            this.armor = this.GetInt(source, "armor", false);
            this.passedSkill = this.GetInt(source, "passed_skill", false);
            if (!silent)
            {
                Log.Online(this.ToString(), new object[0]);
            }
        }

        public override string ToString()
        {
            // passedSkill is stored after Deserialize, but the log line prints "***" in its place,
            // so its value never reaches the log.
            return string.Format("TargetHitResponse: targetPersId: {0}; damage: {1}; health: {2}; isHeadshot: {3}; armor: {4}; passedSkill: {5};", new object[] { this.targetPersId, this.damage, this.health, this.isHeadshot, this.armor, "***" });
        }
    }
}
