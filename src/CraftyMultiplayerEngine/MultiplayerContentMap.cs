/*
 * Maps multiplayer content keys to the data read from content. MultiplayerContentKeys keeps one
 * static string per key, and each stays null until its Deserialize sets the field to a string
 * equal to the field's own name. MultiplayerContentMap.Deserialize fills those keys first. It then
 * uses pvp_settings and exp_levels to read PvpSettings and the ExpLevels dictionary through the
 * base class's FillSettings and ReadInt helpers, and finally runs the base Deserialize. Both
 * results live in static fields, so every instance shares whatever the last Deserialize call
 * stored.
 */
using Beebyte.Obfuscator;
using System.Collections.Generic;
using SolleTo.Content;

namespace CraftyMultiplayerEngine
{
    /// <summary>
    /// Key names are static fields rather than constants, so code that reads them before
    /// Deserialize runs gets null for every key.
    /// </summary>
    public class MultiplayerContentKeys
    {
        /// <summary>
        /// A new key needs both a field here and a matching assignment in Deserialize, or it stays
        /// null.
        /// </summary>
        public static string assassinChestBonusId;
        public static string assassinChestKills;
        public static string ChatFontSize;
        public static string ChatLinePlayersColors;
        public static string ChatLineSystemColors;
        public static string ChatMaxLines;
        public static string chatMessageLifetime;
        public static string chatMessageLimitCount;
        public static string chatMessageLimitTime;
        public static string ChatReconnectDelay;
        public static string cooldownMinimalView;
        public static string expForDamage;
        public static string expForDamageMultp;
        public static string expForKill;
        public static string expForKillSeries;
        public static string expKillSeriesMin;
        public static string forceRespawnTime;
        public static string Health;
        public static string HealthMax;
        public static string hideCastTime;
        public static string Hit1Cooldown;
        public static string Hit1Damage;
        public static string Hit2Cooldown;
        public static string Hit2Damage;
        public static string HitDamageHeadshotMult;
        public static string HitDistance;
        public static string HPVisibleTime;
        public static string InvisibleTime;
        public static string pingTimeInterval;
        public static string RegenPerSecond1;
        public static string RegenPerSecond2;
        public static string RegenPerSecond3;
        public static string RegenTime1;
        public static string RegenTime2;
        public static string RegenTime3;
        public static string respawnInterval;
        public static string scoresForDamage;
        public static string scoresForDamageMultp;
        public static string scoresForKill;
        public static string scoresForKillSeries;
        public static string scoresKillSeriesMin;
        public static string id;
        public static string exp;
        public static string bonus_id;
        public static string money1;
        public static string money2;
        public static string penalty_death;
        public static string penalty_exit_battle;
        public static string icon;
        public static string min_rating;
        public static string max_rating;
        public static string penalty_suicide_death;
        public static string max_level;
        public static string hp;
        public static string hp_max;
        public static string pvp_settings;
        public static string exp_levels;

        /// <summary>
        /// Sets every key field to its own name, for example ChatMaxLines becomes "ChatMaxLines"
        /// and hp_max becomes "hp_max". Calling it again reassigns the same strings, so the result
        /// is unchanged.
        /// </summary>
        [ObfuscateLiterals]
        public static void Deserialize()
        {
            assassinChestBonusId = "assassinChestBonusId";
            assassinChestKills = "assassinChestKills";
            ChatFontSize = "ChatFontSize";
            ChatLinePlayersColors = "ChatLinePlayersColors";
            ChatLineSystemColors = "ChatLineSystemColors";
            ChatMaxLines = "ChatMaxLines";
            chatMessageLifetime = "chatMessageLifetime";
            chatMessageLimitCount = "chatMessageLimitCount";
            chatMessageLimitTime = "chatMessageLimitTime";
            ChatReconnectDelay = "ChatReconnectDelay";
            cooldownMinimalView = "cooldownMinimalView";
            expForDamage = "expForDamage";
            expForDamageMultp = "expForDamageMultp";
            expForKill = "expForKill";
            expForKillSeries = "expForKillSeries";
            expKillSeriesMin = "expKillSeriesMin";
            forceRespawnTime = "forceRespawnTime";
            Health = "Health";
            HealthMax = "HealthMax";
            hideCastTime = "hideCastTime";
            Hit1Cooldown = "Hit1Cooldown";
            Hit1Damage = "Hit1Damage";
            Hit2Cooldown = "Hit2Cooldown";
            Hit2Damage = "Hit2Damage";
            HitDamageHeadshotMult = "HitDamageHeadshotMult";
            HitDistance = "HitDistance";
            HPVisibleTime = "HPVisibleTime";
            InvisibleTime = "InvisibleTime";
            pingTimeInterval = "pingTimeInterval";
            RegenPerSecond1 = "RegenPerSecond1";
            RegenPerSecond2 = "RegenPerSecond2";
            RegenPerSecond3 = "RegenPerSecond3";
            RegenTime1 = "RegenTime1";
            RegenTime2 = "RegenTime2";
            RegenTime3 = "RegenTime3";
            respawnInterval = "respawnInterval";
            scoresForDamage = "scoresForDamage";
            scoresForDamageMultp = "scoresForDamageMultp";
            scoresForKill = "scoresForKill";
            scoresForKillSeries = "scoresForKillSeries";
            scoresKillSeriesMin = "scoresKillSeriesMin";
            id = "id";
            exp = "exp";
            bonus_id = "bonus_id";
            money1 = "money1";
            money2 = "money2";
            penalty_death = "penalty_death";
            penalty_exit_battle = "penalty_exit_battle";
            icon = "icon";
            min_rating = "min_rating";
            max_rating = "max_rating";
            penalty_suicide_death = "penalty_suicide_death";
            max_level = "max_level";
            hp = "hp";
            hp_max = "hp_max";
            pvp_settings = "pvp_settings";
            exp_levels = "exp_levels";
        }
    }

    /// <summary>
    /// Content map for multiplayer data; its override reads two tables before handing over to
    /// ContentMapBase.
    /// </summary>
    public class MultiplayerContentMap : ContentMapBase
    {
        /// <summary>
        /// This field is static, so the value read by the latest Deserialize on any instance
        /// replaces what earlier calls stored.
        /// </summary>
        public static PvpSettingsEntries PvpSettings;
        /// <summary>
        /// Keyed by int, the key type ReadInt returns for the exp_levels table; it is null until
        /// Deserialize has run.
        /// </summary>
        public static Dictionary<int, ExpLevelsEntries> ExpLevels;

        public override void Deserialize()
        {
            // This call must come first: until the keys are filled, pvp_settings and exp_levels
            // are null and the two reads below would receive a null key.
            MultiplayerContentKeys.Deserialize();
            // Reads the pvp_settings entry as a single PvpSettingsEntries object rather than as a
            // collection.
            PvpSettings = FillSettings<PvpSettingsEntries>(MultiplayerContentKeys.pvp_settings);
            // Reads the exp_levels entries into a dictionary keyed by int.
            ExpLevels = ReadInt<ExpLevelsEntries>(MultiplayerContentKeys.exp_levels);
            // The base deserialization runs only after both static fields are set.
            base.Deserialize();
        }
    }
}
