namespace Game
{
    /// <summary>
    /// One team's totals at the end of a match.
    /// </summary>
    public class TeamStats
    {
        public int side;
        public bool isMyPlayerTeam;
        public int kills;
        public int captureScores;
    }
}
