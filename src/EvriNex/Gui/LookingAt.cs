namespace EvriNex.Gui
{
    /// <summary>
    /// What the crosshair points at.
    /// </summary>
    public enum LookingAt
    {
        Nothing,
        Voxel,
        Shape,
        Enemy,
        Ally,
        Teammate
    }
}
