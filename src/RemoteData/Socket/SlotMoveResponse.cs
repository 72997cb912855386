/*
 * Carries a skill-cache update array and a slots kit array, read from skills_cache_update and
 * slots_kit with the flag true, and logs both unless silent.
 */
namespace RemoteData.Socket
{
    using SolleTo.Utils;
    using Interlace.Amf;

    public class SlotMoveResponse : RemoteMessage
    {
        public SkillMessage[] skillsCacheUpdate;
        public SlotKitMessage[] slotsKit;

        /// <summary>
        /// This is the only constructor, so both fields are null until Deserialize runs.
        /// </summary>
        public SlotMoveResponse()
        {
        }

        public override void Deserialize(AmfObject source, bool silent)
        {
            this.skillsCacheUpdate = this.GetArray<SkillMessage>(source, "skills_cache_update", true);
            this.slotsKit = this.GetArray<SlotKitMessage>(source, "slots_kit", true);
            if (!silent)
            {
                Log.Online(this.ToString(), new object[0]);
            }
        }

        public override string ToString()
        {
            // Skills are listed before the slots kit, each array separated by newline-and-tab.
            return string.Format("SlotMoveResponse:\n skillsCacheUpdate: {0}\n slotsKit: {1}", ArrayUtils.ArrayToString(this.skillsCacheUpdate, "\n\t"), ArrayUtils.ArrayToString(this.slotsKit, "\n\t"));
        }
    }
}
