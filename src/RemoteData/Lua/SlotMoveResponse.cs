/*
 * Holds three small reply decoders for slot actions, each reading its arrays from an AMF object
 * and logging ToString unless silent is set. SlotMoveResponse reads both skills cache updates and
 * slot kits, SlotSelectResponse only the skills cache, and SlotSwapResponse only the slot kits.
 * All three pass true as a third argument.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    public class SlotMoveResponse : RemoteMessage
    {
        public SkillMessage[] skillsCacheUpdate;
        public SlotKitMessage[] slotsKit;

        /// <summary>
        /// With only a parameterless constructor, both arrays are null until Deserialize fills
        /// them.
        /// </summary>
        public SlotMoveResponse() {}

        public override void Deserialize(AmfObject source, bool silent)
        {
            {
                skillsCacheUpdate = GetArray<SkillMessage>(source, "skills_cache_update", true);
            }
            {
                slotsKit = GetArray<SlotKitMessage>(source, "slots_kit", true);
            }
            
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("SlotMoveResponse:\n skillsCacheUpdate: {0}\n slotsKit: {1}",
                SolleTo.Utils.ArrayUtils.ArrayToString(skillsCacheUpdate, "\n\t"), 
                SolleTo.Utils.ArrayUtils.ArrayToString(slotsKit, "\n\t"));
        }
    }

    /// <summary>
    /// Decodes just skills_cache_update; its ToString prints the single array with one element per
    /// indented line.
    /// </summary>
    public class SlotSelectResponse : RemoteMessage
    {
        public SkillMessage[] skillsCacheUpdate;

        public SlotSelectResponse() {}

        public override void Deserialize(AmfObject source, bool silent)
        {
            {
                skillsCacheUpdate = GetArray<SkillMessage>(source, "skills_cache_update", true);
            }
            
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("SlotSelectResponse:\n skillsCacheUpdate: {0}",
                SolleTo.Utils.ArrayUtils.ArrayToString(skillsCacheUpdate, "\n\t"));
        }
    }

    /// <summary>
    /// Decodes just slots_kit, the same key SlotMoveResponse reads, and logs it the same way.
    /// </summary>
    public class SlotSwapResponse : RemoteMessage
    {
        public SlotKitMessage[] slotsKit;

        public SlotSwapResponse() {}

        public override void Deserialize(AmfObject source, bool silent)
        {
            {
                slotsKit = GetArray<SlotKitMessage>(source, "slots_kit", true);
            }
            
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            return string.Format("SlotSwapResponse:\n slotsKit: {0}",
                SolleTo.Utils.ArrayUtils.ArrayToString(slotsKit, "\n\t"));
        }
    }
}
