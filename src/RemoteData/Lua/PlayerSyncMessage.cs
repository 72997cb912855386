/*
 * Reads the player's full sync state into one field per key, each a freshly built array or message
 * deserialized silently by the RemoteMessage helpers. main, exp_level and wear_exp_level are
 * required, so a sync without any of them throws FormatException. Every other key is optional and
 * comes back null when absent. The three properties return the first entry of the single-entry
 * arrays.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
    /// <summary>
    /// The player's whole state in a Lua sync. main, exp_level and wear_exp_level hold one entry
    /// each; the other parts are present when the player has them.
    /// </summary>
    public class PlayerSyncMessage : RemoteMessage
    {
        public PlayerMainMessage[] main;
        public PlayerCommonMessage common;
        public PlayerSyncExperienceMessage[] expLevel;
        public PlayerSyncExperienceMessage[] wearExpLevel;
        public MoneyUpdateMessage[] money;
        public SlotMessage[] slots;
        public SlotKitMessage[] slotsKit;
        public SkinsMessage[] skins;
        public SkillMessage[] skills;
        public WinStreakMessage[] winStreak;
        public ChestSlotsMessage[] chestSlots;
        public DailyBonusChestMessage[] dailyBonusChest;
        public GotchaMessage[] gotcha;
        public AppRatingMessage[] appRating;
        public AssassinChestMessage[] assassinChest;

        public PlayerMainMessage Main
        {
            // Nothing guards this index. An empty main array, such as an empty Lua table sent as
            // an object, makes it throw IndexOutOfRangeException; main itself is never null after
            // a successful Deserialize.
            get { return main[0]; }
        }

        public PlayerSyncExperienceMessage ExperienceInfo
        {
            // Returns null for a missing or empty array instead of throwing, unlike Main.
            get { return expLevel != null && expLevel.Length > 0 ? expLevel[0] : null; }
        }

        public PlayerSyncExperienceMessage WearExperienceInfo
        {
            get { return wearExpLevel != null && wearExpLevel.Length > 0 ? wearExpLevel[0] : null; }
        }

        public override void Deserialize(AmfObject source, bool silent)
        {
            main = GetArray<PlayerMainMessage>(source, "main");
            // common is a single object rather than an array, so GetMessage reads it; it is null
            // when the key is absent.
            common = GetMessage<PlayerCommonMessage>(source, "common", true);
            expLevel = GetArray<PlayerSyncExperienceMessage>(source, "exp_level");
            wearExpLevel = GetArray<PlayerSyncExperienceMessage>(source, "wear_exp_level");
            money = GetArray<MoneyUpdateMessage>(source, "money", true);
            slots = GetArray<SlotMessage>(source, "slots", true);
            slotsKit = GetArray<SlotKitMessage>(source, "slots_kit", true);
            skins = GetArray<SkinsMessage>(source, "skins", true);
            skills = GetArray<SkillMessage>(source, "skills", true);
            winStreak = GetArray<WinStreakMessage>(source, "win_streak", true);
            chestSlots = GetArray<ChestSlotsMessage>(source, "chest_slots", true);
            dailyBonusChest = GetArray<DailyBonusChestMessage>(source, "daily_bonus_chest", true);
            gotcha = GetArray<GotchaMessage>(source, "gotcha", true);
            appRating = GetArray<AppRatingMessage>(source, "app_rating", true);
            assassinChest = GetArray<AssassinChestMessage>(source, "assassin_chest", true);
        }
    }
}
