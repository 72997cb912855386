namespace SolleTo.Infrastructure
{
    /// <summary>
    /// The zones of a touch screen: the left one moves the player, the rest turns the view.
    /// </summary>
    public enum MobileInputType
    {
        Move,
        Rotate
    }
}
