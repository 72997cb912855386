using System.Linq;
using CraftyMultiplayerEngine;

namespace Game.Utils
{
    public static class ExpLevelUtils
    {
        /// <summary>
        /// The level reached with the given exp: the one with the highest threshold at or below it.
        /// </summary>
        public static ExpLevelsEntries GetLevelByExp(int exp)
        {
            return MultiplayerContentMap.ExpLevels.Values.Where(level => level.exp <= exp)
                .OrderByDescending(level => level.exp).First();
        }
    }
}
