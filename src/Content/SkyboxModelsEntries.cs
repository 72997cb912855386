/*
 * Fills a skybox-model row from content data and builds its bundle path from it. Deserialize has
 * to run before GetFullBundlePath, or bundle is still unset.
 */
namespace Content
{
    public class SkyboxModelsEntries : SolleTo.Content.ContentItem
    {
        public int    id;
        public string title;
        public string bundle;
        
        public SkyboxModelsEntries()
        {
            
        }

        public string GetFullBundlePath()
        {
            // Plain concatenation of the ContentKeys prefix and bundle, so an empty or unset
            // bundle yields just the prefix.
            return ContentKeys.GetFullBundlePath5 + bundle;
        }

        public override void Deserialize()
        {
            id     = TryGetInt(ContentKeys.id, 0);
            intKey = id;
            title  = TryGetString(ContentKeys.title, string.Empty);
            bundle = TryGetString(ContentKeys.bundle, string.Empty);
            
            base.Deserialize();
        }
    }
}
