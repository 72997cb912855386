namespace EvriNex
{
    /// <summary>
    /// The player's first-time milestones the engine code reports for statistics.
    /// </summary>
    public interface IStatisticsDataManager
    {
        void NicknameSelected();

        void FirstDamageDealt();

        void FirstKill();

        void FirstDeath();

        void CombatEnded();
    }
}
