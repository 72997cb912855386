namespace EvriNex.Player
{
    /// <summary>
    /// Layer indices beside UnityLayers.
    /// </summary>
    public static class BaseLayer
    {
        public const int WEAPONS = 13;
    }
}
