/*
 * Builds the target_hit request for the target named by persId: it sends the pers_id string, an
 * is_headshot flag and the attack side, with cmd, ts and sig, and logs ToString unless silent is
 * true.
 */
using EvriNex.Models;
using Interlace.Amf;

namespace RemoteData.Socket
{
    public class TargetHitCommand : RemoteCommand
    {
        private readonly string persId;
        private readonly bool isHeadshot;
        private readonly int attackSide;

        public TargetHitCommand(string persId, bool isHeadshot, AttackSide attackSide)
        {
            this.persId = persId;
            this.isHeadshot = isHeadshot;
            // The AttackSide enum is stored as its underlying int, so both the payload and the log
            // line carry the numeric value rather than the enum name.
            this.attackSide = (int)attackSide;
            this.cmd = "target_hit";
        }

        public override AmfObject Serialize(bool silent = false)
        {
            AmfObject obj = GetAmfObject();
            obj.Properties["pers_id"] = persId;
            obj.Properties["is_headshot"] = isHeadshot;
            obj.Properties["attack_side"] = attackSide;
            obj.Properties["cmd"] = cmd;
            obj.Properties["ts"] = ts;
            obj.Properties["sig"] = sig;
            if (!silent)
                Log.Online(ToString());
            return obj;
        }

        public override string ToString()
        {
            return string.Format("TargetHitCommand: persId: {0}; isHeadshot: {1}; attack_side: {2}",
                persId, isHeadshot, attackSide);
        }
    }
}
