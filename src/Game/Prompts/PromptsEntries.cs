/*
 * Fills a prompt row: Deserialize reads two integers, description as a string defaulting to empty
 * and progress through TryGetFloat with default 0f, then keys the row by id.
 */
namespace Game.Prompts
{
    public class PromptsEntries : SolleTo.Content.ContentItem
    {
        public int    id;
        
        public string description;
        public int    zone_number;
        public float  progress;
        
        public PromptsEntries()
        {
            
        }

        public override void Deserialize()
        {
            id          = TryGetInt(PromptsContentKeys.id, 0);
            intKey      = id;
            description = TryGetString(PromptsContentKeys.description, string.Empty);
            zone_number = TryGetInt(PromptsContentKeys.zone_number, 0);
            // progress is the only float read among these entry types.
            progress    = TryGetFloat(PromptsContentKeys.progress, 0f);
            
            base.Deserialize();
        }
    }
}
