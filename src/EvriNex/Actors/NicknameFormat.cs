namespace EvriNex.Actors
{
    /// <summary>
    /// How the nickname and health bar over a player are shown.
    /// </summary>
    public enum NicknameFormat
    {
        Hide,
        AnyEnemy,
        MyEnemy,
        Teammate,
        Mob
    }
}
