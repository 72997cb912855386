/*
 * Decodes the reply to selecting a slots kit: slot updates and a skills cache update, read from an
 * AMF object before the optional log line.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    public class SelectSlotsKitResponse : RemoteMessage
    {
        public SlotUpdateMessage[] slotUpdate;
        public SkillMessage[] skillsCacheUpdate;

        /// <summary>
        /// Leaves skillsCacheUpdate null; only Deserialize assigns it.
        /// </summary>
        public SelectSlotsKitResponse(SlotUpdateMessage[] slotUpdate)
        {
            this.slotUpdate = slotUpdate;
        }

        public SelectSlotsKitResponse() {}

        public override void Deserialize(AmfObject source, bool silent)
        {
            {
                slotUpdate = GetArray<SlotUpdateMessage>(source, "slot_update");
            }
            {
                // skills_cache_update passes true as a third argument while slot_update does not.
                skillsCacheUpdate = GetArray<SkillMessage>(source, "skills_cache_update", true);
            }
            
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("SelectSlotsKitResponse:\n slotUpdate: {0}\n skillsCacheUpdate: {1}",
                SolleTo.Utils.ArrayUtils.ArrayToString(slotUpdate, "\n\t"), 
                SolleTo.Utils.ArrayUtils.ArrayToString(skillsCacheUpdate, "\n\t"));
        }
    }
}
