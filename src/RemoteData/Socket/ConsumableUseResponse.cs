/*
 * Carries the server's answer to using a consumable: the artikulId, the resulting health, and slot
 * and skill-cache update arrays. Deserialize reads the two integers, then the two typed arrays,
 * and logs the result unless silent.
 */
namespace RemoteData.Socket
{
    using SolleTo.Utils;
    using Interlace.Amf;

    public class ConsumableUseResponse : RemoteMessage
    {
        public int artikulId = 0;
        public int health = 0;
        public SlotUpdateMessage[] slotUpdate;
        public SkillMessage[] skillsCacheUpdate;

        /// <summary>
        /// Only the integers are set here; slotUpdate and skillsCacheUpdate stay null.
        /// </summary>
        public ConsumableUseResponse(int artikulId, int health)
        {
            this.artikulId = artikulId;
            this.health = health;
        }

        public ConsumableUseResponse()
        {
        }

        public override void Deserialize(AmfObject source, bool silent)
        {
            this.artikulId = this.GetInt(source, "artikul_id", false);
            this.health = this.GetInt(source, "health", false);
            // The arrays are read with the flag true, where the integers above use false.
            this.slotUpdate = this.GetArray<SlotUpdateMessage>(source, "slot_update", true);
            this.skillsCacheUpdate = this.GetArray<SkillMessage>(source, "skills_cache_update", true);
            if (!silent)
            {
                Log.Online(this.ToString(), new object[0]);
            }
        }

        public override string ToString()
        {
            return string.Format("ConsumableUseResponse: artikulId: {0}; health: {1};\n slotUpdate: {2}\n skillsCacheUpdate: {3}", new object[] { this.artikulId, this.health, ArrayUtils.ArrayToString(this.slotUpdate, "\n\t"), ArrayUtils.ArrayToString(this.skillsCacheUpdate, "\n\t") });
        }
    }
}
