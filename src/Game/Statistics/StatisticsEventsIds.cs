/*
 * Gives the numeric ids of game-flow statistics events names, so callers pass constants instead of
 * bare numbers.
 */
namespace Game.Statistics
{
    // Номера ивентов взяты из таблицы
    public class StatisticsEventsIds
    {
        public const int LobbyFirstLoad = 14;

        public const int SelectGameModeNoArsenal = 15;

        public const int SelectGameModeWithArsenal = 16;

        public const int NicknameSelected = 17;

        public const int SelectGameModeStart = 18;

        public const int SelectGameModeClose = 19;

        public const int BattleTableShown = 20;

        public const int CombatStartByClick = 21;

        public const int CombatStartByTimeout = 22;

        public const int FirstDamageDealt = 23;

        public const int FirstDeath = 24;

        public const int FirstKill = 25;

        public const int CombatEnded = 26;

        public const int NextBattleClicked = 27;

        public const int BackToLobbyClicked = 28;

        public const int LobbyLoadedAfterCombat = 29;

        public const int SandboxLoaded = 30;

        /// <summary>
        /// Ids 31 to 36 are skipped here because LoadingProgressEventId uses them, so the two sets
        /// do not clash.
        /// </summary>
        public const int CombatStartAuto = 37;

        public const int ContinueClicked = 38;

        /// <summary>
        /// The 301 and 401 groups lie outside the low range, and since LoadingProgressStatistics
        /// shifts its ids only by 100, into 101 to 136, they stay clear of those too.
        /// </summary>
        public const int NextBattleClickedPerma = 301;

        public const int BackToLobbyClickedPerma = 302;

        public const int CombatStartedAgainSameDay = 401;

        public const int CombatStartedAgainNextDay = 402;
    }
}
