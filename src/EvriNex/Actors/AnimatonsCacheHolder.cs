namespace EvriNex.Actors
{
    /// <summary>
    /// Keeps the players' animations loaded once for all bodies. The animation clips are the
    /// renderer's; here only whether they are loaded.
    /// </summary>
    public class AnimatonsCacheHolder : PermanentSingleton
    {
        public bool Loaded { get; private set; }

        public void Load()
        {
            Loaded = true;
        }
    }
}
