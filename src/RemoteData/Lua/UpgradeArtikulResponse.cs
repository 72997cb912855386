/*
 * Decodes an artikul upgrade reply from an AMF object: money updates, one experience-sync message,
 * slot updates and a skills cache update. Arrays come through GetArray while the single message
 * comes through GetMessage. All four fields are set before the optional log line.
 */
using Interlace.Amf;

namespace RemoteData.Lua {
    public class UpgradeArtikulResponse : RemoteMessage
    {
        public MoneyUpdateMessage[] moneyUpdate;
        public PlayerSyncExperienceMessage wearExpLevelUpdate;
        public SlotUpdateMessage[] slotUpdate;
        public SkillMessage[] skillsCacheUpdate;

        /// <summary>
        /// Sets three fields; skillsCacheUpdate stays null until Deserialize.
        /// </summary>
        public UpgradeArtikulResponse(
            MoneyUpdateMessage[] moneyUpdate, 
            PlayerSyncExperienceMessage wearExpLevelUpdate,
            SlotUpdateMessage[] slotUpdate)
        {
            this.moneyUpdate = moneyUpdate;
            this.wearExpLevelUpdate = wearExpLevelUpdate;
            this.slotUpdate = slotUpdate;
        }

        public UpgradeArtikulResponse() {}

        public override void Deserialize(AmfObject source, bool silent)
        {
            {
                moneyUpdate = GetArray<MoneyUpdateMessage>(source, "money_update");
            }
            // A single object rather than an array, so it is read with GetMessage and printed
            // through its own ToString.
            wearExpLevelUpdate = GetMessage<PlayerSyncExperienceMessage>(source, "wear_exp_level_update");
            {
                slotUpdate = GetArray<SlotUpdateMessage>(source, "slot_update");
            }
            {
                // Only this key passes true as a third argument.
                skillsCacheUpdate = GetArray<SkillMessage>(source, "skills_cache_update", true);
            }
            
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            // If wearExpLevelUpdate is null, string.Format prints nothing in its place.
            return string.Format
            (
                "UpgradeArtikulResponse: wearExpLevelUpdate: {0};\n moneyUpdate: {1}\n slotUpdate: {2}\n skillsCacheUpdate: {3}",
                wearExpLevelUpdate,
                SolleTo.Utils.ArrayUtils.ArrayToString(moneyUpdate, "\n\t"),
                SolleTo.Utils.ArrayUtils.ArrayToString(slotUpdate, "\n\t"),
                SolleTo.Utils.ArrayUtils.ArrayToString(skillsCacheUpdate, "\n\t")
            );
        }
    }
}
