namespace Game.Gui
{
    /// <summary>
    /// Something WeightRandom picks in proportion to its weight.
    /// </summary>
    public interface IWeightable
    {
        float Weight { get; }
    }
}
