namespace Game.Gui
{
    /// <summary>
    /// What the lobby character's speech bubble says: a greeting, a random line or the ad offer.
    /// </summary>
    public enum LobbyTextBubbleState
    {
        Hello,
        Text,
        Ads
    }
}
