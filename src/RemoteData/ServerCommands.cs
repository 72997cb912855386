/*
 * Holds the names of message types as public string constants in one class, so other code can
 * refer to a message by a constant instead of retyping its literal. The class has no fields other
 * than constants and no methods. Because these are const, the C# compiler copies each value into
 * every assembly that uses it, so a changed value takes effect there only after that assembly is
 * rebuilt.
 */
using Interlace.Amf;

namespace RemoteData
{
    public class ServerCommands
    {
        /// <summary>
        /// The identifier and the literal are independent: renaming a constant leaves the string as
        /// it is, while editing a string changes what every user of that constant sends or
        /// compares.
        /// </summary>
        public const string installMessage = "install";
        public const string serversMessage = "servers";
        public const string serverMessage = "server";
        public const string persMessage = "pers";
        public const string serverEnterMessage = "server_enter";
        public const string persCreateMessage = "pers_create";
        public const string skillMessage = "skill";
        public const string sessionDataMessage = "session_data";
        public const string vectorMessage = "vector";
        public const string pvpCheckMessage = "pvp_check";
        /// <summary>
        /// mapInfo is camelCase, unlike the lowercase underscore form of most values here, so a
        /// literal cannot be derived from its constant name by one rule.
        /// </summary>
        public const string mapInfoMessage = "mapInfo";
        public const string pvpInfoMessage = "pvp_info";
        public const string chatMessageMessage = "chat_message";
        public const string channelListMessage = "channel_list";
        public const string channelMessage = "channel";
        public const string valuesMessage = "values";
        /// <summary>
        /// islandChunks is also camelCase; keep its spelling and case exactly as written.
        /// </summary>
        public const string islandChunksMessage = "islandChunks";
        public const string chunkMessage = "chunk";
        public const string syncMessage = "sync";
        /// <summary>
        /// player_sync, player_sync_main, player_sync_experience and player_sync_state share a
        /// prefix but are distinct values, so code that tests for one will not match the others.
        /// </summary>
        public const string playerSyncMessage = "player_sync";
        public const string playerSyncMainMessage = "player_sync_main";
        public const string commonMessage = "common";
        public const string playerSyncExperienceMessage = "player_sync_experience";
        public const string slotMessage = "slot";
        public const string slotKitMessage = "slot_kit";
        public const string lootMessage = "loot";
        public const string offerMessage = "offer";
        public const string counterMessage = "counter";
        public const string craftMessage = "craft";
        public const string recipesMessage = "recipes";
        public const string buildingsMessage = "buildings";
        public const string chestSlotsMessage = "chest_slots";
        public const string adChestMessage = "ad_chest";
        public const string assassinChestMessage = "assassin_chest";
        public const string dailyBonusChestMessage = "daily_bonus_chest";
        public const string appRatingMessage = "app_rating";
        public const string skinsMessage = "skins";
        public const string levelupMessage = "levelup";
        public const string wearLevelupMessage = "wear_levelup";
        public const string levelUpdateMessage = "level_update";
        public const string moneyUpdateMessage = "money_update";
        public const string pvpLastIslandsMessage = "pvp_last_islands";
        public const string hideVoxelsMessage = "hide_voxels";
        public const string winStreakMessage = "win_streak";
        public const string bonusItemMessage = "bonus_item";
        public const string gotchaMessage = "gotcha";
        public const string skinUpdateMessage = "skin_update";
        public const string slotUpdateMessage = "slot_update";
        /// <summary>
        /// capture_point_change and capture_points_change differ by a single letter; use the
        /// singular or plural form deliberately.
        /// </summary>
        public const string capturePointChangeMessage = "capture_point_change";
        public const string capturePointsChangeMessage = "capture_points_change";
        public const string mapChunksMessage = "map_chunks";
        public const string chunkDiffMessage = "chunk_diff";
        public const string playersUpdateMessage = "players_update";
        public const string playerInMessage = "player_in";
        public const string playerExitMessage = "player_exit";
        public const string syncInstanceMessage = "sync_instance";
        public const string playerSpawnMessage = "player_spawn";
        public const string playerMessage = "player";
        public const string memberMessage = "member";
        public const string playerStatusMessage = "player_status";
        public const string voxelChangeMessage = "voxel_change";
        public const string changeSkinMessage = "change_skin";
        /// <summary>
        /// hit is also the cmd literal set in HitCommand, while hit_response is a separate value;
        /// the same request and response pairing repeats for projectile_shot and projectile_hit
        /// below.
        /// </summary>
        public const string hitMessage = "hit";
        public const string hitResponseMessage = "hit_response";
        public const string projectileShotResponseMessage = "projectile_shot_response";
        public const string projectileShotMessage = "projectile_shot";
        public const string projectileHitResponseMessage = "projectile_hit_response";
        public const string projectileHitMessage = "projectile_hit";
        public const string playerDamageMessage = "player_damage";
        public const string readyMessage = "ready";
        /// <summary>
        /// death, consumable_use, battle_stat and player_sync_state also appear as cmd values in
        /// DeathCommand, ConsumableUseCommand, BattleStatCommand and PlayerSyncStateCommand, which
        /// write them as their own literals rather than through these constants.
        /// </summary>
        public const string deathMessage = "death";
        public const string consumableUseMessage = "consumable_use";
        public const string playerHideMessage = "player_hide";
        public const string playerHideVoxelSelectMessage = "player_hide_voxel_select";
        public const string playerSeekMessage = "player_seek";
        public const string playerAppearMessage = "player_appear";
        public const string playerHideCastMessage = "player_hide_cast";
        public const string mainMessage = "main";
        public const string pvpBattleMessage = "pvp_battle";
        public const string battleStatMessage = "battle_stat";
        public const string hidePositionMessage = "hide_position";
        public const string playerSyncStateMessage = "player_sync_state";
        public const string startStageMessage = "start_stage";
        public const string finInstanceMessage = "fin_instance";
        public const string instanceTopMessage = "instance_top";
        public const string topMessage = "top";
        public const string teamTopMessage = "team_top";
        public const string teamDataMessage = "team_data";
        public const string topRewardMessage = "top_reward";
        public const string changePlayersSideMessage = "change_players_side";
        public const string stagePlayerMessage = "stage_player";
    }
}
