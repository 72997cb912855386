/*
 * Fills a prompt final-artikul row: Deserialize reads its four integers with 0 defaults through
 * the PromptsContentKeys names, sets intKey to id, then calls the base Deserialize.
 */
namespace Game.Prompts
{
    public class PromptFinalArtikulsEntries : SolleTo.Content.ContentItem
    {
        public int    id;
        public int    prompt_id;
        public int artikul_id;
        public int    cnt;
        
        public PromptFinalArtikulsEntries()
        {
            
        }

        public override void Deserialize()
        {
            id                = TryGetInt(PromptsContentKeys.id, 0);
            intKey            = id;
            // Same fields and keys as PromptRequiredArtikulsEntries.
            prompt_id         = TryGetInt(PromptsContentKeys.prompt_id, 0);
            artikul_id = TryGetInt(PromptsContentKeys.artikul_id, 0);
            cnt               = TryGetInt(PromptsContentKeys.cnt, 0);
            
            base.Deserialize();
        }
    }
}
