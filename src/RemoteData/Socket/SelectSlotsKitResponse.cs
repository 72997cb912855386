/*
 * Carries slot updates and skill-cache updates read from slot_update and skills_cache_update, and
 * logs them unless silent.
 */
namespace RemoteData.Socket
{
    using SolleTo.Utils;
    using Interlace.Amf;

    public class SelectSlotsKitResponse : RemoteMessage
    {
        public SlotUpdateMessage[] slotUpdate;
        public SkillMessage[] skillsCacheUpdate;

        /// <summary>
        /// skillsCacheUpdate stays null when built this way.
        /// </summary>
        public SelectSlotsKitResponse(SlotUpdateMessage[] slotUpdate)
        {
            this.slotUpdate = slotUpdate;
        }

        public SelectSlotsKitResponse()
        {
        }

        public override void Deserialize(AmfObject source, bool silent)
        {
            // slot_update is read with the flag false and skills_cache_update with true.
            this.slotUpdate = this.GetArray<SlotUpdateMessage>(source, "slot_update", false);
            this.skillsCacheUpdate = this.GetArray<SkillMessage>(source, "skills_cache_update", true);
            if (!silent)
            {
                Log.Online(this.ToString(), new object[0]);
            }
        }

        public override string ToString()
        {
            // Both arrays use a newline-and-tab separator under their own headings.
            return string.Format("SelectSlotsKitResponse:\n slotUpdate: {0}\n skillsCacheUpdate: {1}", ArrayUtils.ArrayToString(this.slotUpdate, "\n\t"), ArrayUtils.ArrayToString(this.skillsCacheUpdate, "\n\t"));
        }
    }
}
