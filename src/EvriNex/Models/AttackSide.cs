namespace EvriNex.Models
{
    /// <summary>
    /// The side a hit came from, sent as its number with target_hit.
    /// </summary>
    public enum AttackSide
    {
        None = 0
    }
}
