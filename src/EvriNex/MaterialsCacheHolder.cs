namespace EvriNex
{
    /// <summary>
    /// Holds the materials shared by bodies and items for the session. Materials are the
    /// renderer's; the game only keeps this holder alive.
    /// </summary>
    public class MaterialsCacheHolder : PermanentSingleton
    {
    }
}
