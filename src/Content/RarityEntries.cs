/*
 * Fills a rarity row: Deserialize reads id with default 0 and both strings with empty defaults,
 * sets the inherited intKey to id, then calls the base Deserialize.
 */
namespace Content
{
    public class RarityEntries : SolleTo.Content.ContentItem
    {
        public int    id;
        public string title;
        public string color;

        public RarityEntries()
        {
            
        }

        public override void Deserialize()
        {
            id     = TryGetInt(ContentKeys.id, 0);
            intKey = id;
            title  = TryGetString(ContentKeys.title, string.Empty);
            color  = TryGetString(ContentKeys.color, string.Empty);
            
            base.Deserialize();
        }
    }
}
