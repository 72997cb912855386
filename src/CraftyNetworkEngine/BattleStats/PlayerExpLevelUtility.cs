/*
 * Looks up experience-level and wear-level entries by id in content tables, and writes level
 * values onto a player stats model.
 */
using EvriNex.Models;
using System;

namespace CraftyNetworkEngine.BattleStats
{
    public class PlayerExpLevelUtility
    {
        public static CraftyMultiplayerEngine.ExpLevelsEntries GetLevelDetails(int level)
        {
            // Scans keys 1 through Count, so the table must be keyed from 1; the match is on each
            // entry's id, not on its key.
            for (int i = 1; i <= CraftyMultiplayerEngine.MultiplayerContentMap.ExpLevels.Count; i++)
            {
                var curLevel = CraftyMultiplayerEngine.MultiplayerContentMap.ExpLevels[i];
                if (curLevel.id == level)
                    return curLevel;
            }

            // If no entry matches, the miss is logged and null is returned, so callers must check
            // for null.
            Log.Error(String.Format("Level {0} not found in MultiplayerContentMap", level));
            return null;
        }

        public static void SetLevel(PlayerStatsModel model, int level)
        {
            model.level = level;
        }

        public static Content.WearExpLevelsEntries GetWearLevelDetails(int level)
        {
            for (int i = 1; i <= Content.ContentMap.WearExpLevels.Count; i++)
            {
                var expLevel = Content.ContentMap.WearExpLevels[i];
                if (expLevel.id == level)
                    return expLevel;
            }

            Log.Error(String.Format("Wear level {0} not found in ContentMap", level));
            return null;
        }

        public static void SetWearLevel(PlayerStatsModel model, int level, int exp)
        {
            model.wearLevel = level;
            // A negative exp leaves WearExpCurrent unchanged, so passing -1 updates only the
            // level.
            if (exp >= 0)
                model.WearExpCurrent = exp;
        }
    }
}
