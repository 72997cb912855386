namespace EvriNex.Windows
{
    /// <summary>
    /// Priorities of catalog loaders (CatalogLoader's constructor): 0 loads the pictures on the
    /// state's default queue, any other number on a queue of the loader's own beside it.
    /// </summary>
    public static class MaterialCatalogTexturePriority
    {
        public const int CatalogLoader = 1;
        public const int LobbyGotchaHudCatalog = 2;
    }
}
