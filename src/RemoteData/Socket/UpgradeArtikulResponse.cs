/*
 * Carries four pieces of server data: money updates, a single experience-level update object, slot
 * updates and skill-cache updates. Deserialize reads the money and slot arrays and the nested
 * message with the flag false, and the skill cache with true. It then logs the result unless
 * silent.
 */
namespace RemoteData.Socket
{
    using SolleTo.Utils;
    using Interlace.Amf;

    public class UpgradeArtikulResponse : RemoteMessage
    {
        public MoneyUpdateMessage[] moneyUpdate;
        public PlayerSyncExperienceMessage wearExpLevelUpdate;
        public SlotUpdateMessage[] slotUpdate;
        public SkillMessage[] skillsCacheUpdate;

        /// <summary>
        /// skillsCacheUpdate is left null by this constructor.
        /// </summary>
        public UpgradeArtikulResponse(MoneyUpdateMessage[] moneyUpdate, PlayerSyncExperienceMessage wearExpLevelUpdate, SlotUpdateMessage[] slotUpdate)
        {
            this.moneyUpdate = moneyUpdate;
            this.wearExpLevelUpdate = wearExpLevelUpdate;
            this.slotUpdate = slotUpdate;
        }

        public UpgradeArtikulResponse()
        {
        }

        public override void Deserialize(AmfObject source, bool silent)
        {
            this.moneyUpdate = this.GetArray<MoneyUpdateMessage>(source, "money_update", false);
            // GetMessage reads one nested object rather than an array.
            this.wearExpLevelUpdate = this.GetMessage<PlayerSyncExperienceMessage>(source, "wear_exp_level_update", false);
            this.slotUpdate = this.GetArray<SlotUpdateMessage>(source, "slot_update", false);
            this.skillsCacheUpdate = this.GetArray<SkillMessage>(source, "skills_cache_update", true);
            if (!silent)
            {
                Log.Online(this.ToString(), new object[0]);
            }
        }

        public override string ToString()
        {
            // wearExpLevelUpdate is formatted through its own ToString, and a null value prints as
            // empty text, as string.Format does for null arguments.
            return string.Format("UpgradeArtikulResponse: wearExpLevelUpdate: {0};\n moneyUpdate: {1}\n slotUpdate: {2}\n skillsCacheUpdate: {3}", new object[] { this.wearExpLevelUpdate, ArrayUtils.ArrayToString(this.moneyUpdate, "\n\t"), ArrayUtils.ArrayToString(this.slotUpdate, "\n\t"), ArrayUtils.ArrayToString(this.skillsCacheUpdate, "\n\t") });
        }
    }
}
