/*
 * Fills a prompt required-artikul row: Deserialize reads four integers through PromptsContentKeys
 * with 0 defaults, sets intKey to id, then calls the base Deserialize; the field set matches
 * PromptFinalArtikulsEntries.
 */
namespace Game.Prompts
{
    public class PromptRequiredArtikulsEntries : SolleTo.Content.ContentItem
    {
        public int    id;
        public int    prompt_id;
        public int artikul_id;
        public int cnt;
        
        public PromptRequiredArtikulsEntries()
        {
            
        }

        public override void Deserialize()
        {
            id                = TryGetInt(PromptsContentKeys.id, 0);
            intKey            = id;
            prompt_id         = TryGetInt(PromptsContentKeys.prompt_id, 0);
            artikul_id = TryGetInt(PromptsContentKeys.artikul_id, 0);
            cnt               = TryGetInt(PromptsContentKeys.cnt, 0);
            
            base.Deserialize();
        }
    }
}
