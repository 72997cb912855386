/*
 * Carries only a skill-cache update read from skills_cache_update, logged unless silent. The field
 * is null until Deserialize runs.
 */
namespace RemoteData.Socket
{
    using SolleTo.Utils;
    using Interlace.Amf;

    public class SlotSelectResponse : RemoteMessage
    {
        public SkillMessage[] skillsCacheUpdate;

        public SlotSelectResponse()
        {
        }

        public override void Deserialize(AmfObject source, bool silent)
        {
            this.skillsCacheUpdate = this.GetArray<SkillMessage>(source, "skills_cache_update", true);
            if (!silent)
            {
                Log.Online(this.ToString(), new object[0]);
            }
        }

        public override string ToString()
        {
            // The array follows its heading, with its items separated by newline-and-tab.
            return string.Format("SlotSelectResponse:\n skillsCacheUpdate: {0}", ArrayUtils.ArrayToString(this.skillsCacheUpdate, "\n\t"));
        }
    }
}
