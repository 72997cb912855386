/*
 * Fills one prompt-coordinate row using the key names in PromptsContentKeys, whose static
 * Deserialize must run first so those keys are not null.
 */
namespace Game.Prompts
{
    public class PromptCoordinatesEntries : SolleTo.Content.ContentItem
    {
        public int    id;
        public int    prompt_id;
        public string position;
        public string text;
        
        public PromptCoordinatesEntries()
        {
            
        }

        public override void Deserialize()
        {
            id        = TryGetInt(PromptsContentKeys.id, 0);
            intKey    = id;
            prompt_id = TryGetInt(PromptsContentKeys.prompt_id, 0);
            // position is kept as the raw string and not parsed here; both strings default to
            // empty.
            position  = TryGetString(PromptsContentKeys.position, string.Empty);
            text      = TryGetString(PromptsContentKeys.text, string.Empty);
            
            base.Deserialize();
        }
    }
}
