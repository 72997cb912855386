namespace EvriNex.Player
{
    /// <summary>
    /// What a shot or projectile hit.
    /// </summary>
    public enum ProjectileType
    {
        Sky,
        Voxel,
        Shape,
        Playmate,
        Item
    }
}
