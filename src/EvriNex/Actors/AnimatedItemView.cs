namespace EvriNex.Actors
{
    /// <summary>
    /// A view driven by the player's animations: the body and the item in hand.
    /// </summary>
    public abstract class AnimatedItemView
    {
    }
}
