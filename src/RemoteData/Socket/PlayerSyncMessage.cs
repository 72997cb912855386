/*
 * Reads the player's full state in a socket sync. Most parts arrive as arrays even where the
 * summary expects a single entry, such as main and position; common alone is read as one nested
 * object.
 */
using Interlace.Amf;

namespace RemoteData.Socket
{
    /// <summary>
    /// The player's state in a socket sync: main, exp_level and wear_exp_level hold one entry each;
    /// pvp_battle, pvp_stat, position and rotation are present once in a match.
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
        public SkillMessage[] skills;
        public PvpBattleMessage[] pvpBattle;
        public BattleStatMessage[] pvpStat;
        /// <summary>
        /// Each element is a full HidePositionMessage with voxel id, coordinates and rotation.
        /// </summary>
        public HidePositionMessage[] hidePosition;
        public VectorMessage[] position;
        public VectorMessage[] rotation;

        public override void Deserialize(AmfObject source, bool silent)
        {
            // main, exp_level and wear_exp_level are read without the true argument; every other
            // key is passed true.
            main = GetArray<PlayerMainMessage>(source, "main");
            common = GetMessage<PlayerCommonMessage>(source, "common", true);
            expLevel = GetArray<PlayerSyncExperienceMessage>(source, "exp_level");
            wearExpLevel = GetArray<PlayerSyncExperienceMessage>(source, "wear_exp_level");
            money = GetArray<MoneyUpdateMessage>(source, "money", true);
            slots = GetArray<SlotMessage>(source, "slots", true);
            slotsKit = GetArray<SlotKitMessage>(source, "slots_kit", true);
            skills = GetArray<SkillMessage>(source, "skills", true);
            pvpBattle = GetArray<PvpBattleMessage>(source, "pvp_battle", true);
            pvpStat = GetArray<BattleStatMessage>(source, "pvp_stat", true);
            hidePosition = GetArray<HidePositionMessage>(source, "hide_position", true);
            // position and rotation are arrays here, while PlayerSpawnMessage and ReadyMessage
            // read them as single VectorMessage objects.
            position = GetArray<VectorMessage>(source, "position", true);
            rotation = GetArray<VectorMessage>(source, "rotation", true);
            if (!silent)
            {
                Log.Online(ToString());
            }
        }

        public override string ToString()
        {
            // None of the parts are logged, only the message kind.
            return string.Format("PlayerSyncMessage: ;");
        }
    }
}
