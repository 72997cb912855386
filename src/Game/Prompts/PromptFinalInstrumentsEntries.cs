/*
 * Fills a prompt final-instrument row: Deserialize reads four integers with 0 defaults using the
 * static key strings of PromptsContentKeys, sets intKey to id, then calls the base Deserialize.
 */
namespace Game.Prompts
{
    public class PromptFinalInstrumentsEntries : SolleTo.Content.ContentItem
    {
        public int id;
        public int prompt_id;
        public int durability_type_id;
        public int durability_min;
        
        public PromptFinalInstrumentsEntries()
        {
            
        }

        public override void Deserialize()
        {
            id                 = TryGetInt(PromptsContentKeys.id, 0);
            intKey             = id;
            prompt_id          = TryGetInt(PromptsContentKeys.prompt_id, 0);
            // These two durability keys are read by this entry type alone among the prompt types.
            durability_type_id = TryGetInt(PromptsContentKeys.durability_type_id, 0);
            durability_min     = TryGetInt(PromptsContentKeys.durability_min, 0);
            
            base.Deserialize();
        }
    }
}
