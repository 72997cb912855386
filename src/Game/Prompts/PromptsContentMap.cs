/*
 * Loads the five prompt tables from content into static dictionaries keyed by int, so any code can
 * read them without an instance. Each Deserialize builds new dictionaries and swaps the
 * references, so code still holding an older dictionary keeps seeing the old data.
 */
using System.Collections.Generic;
using SolleTo.Content;

namespace Game.Prompts
{
    /// <summary>
    /// The prompt tables, shared in static fields; each Deserialize replaces them.
    /// </summary>
    public class PromptsContentMap : ContentMapBase
    {
        public static Dictionary<int, PromptsEntries> Prompts;
        public static Dictionary<int, PromptCoordinatesEntries> PromptCoordinates;
        public static Dictionary<int, PromptFinalArtikulsEntries> PromptFinalArtikuls;
        public static Dictionary<int, PromptFinalInstrumentsEntries> PromptFinalInstruments;
        public static Dictionary<int, PromptRequiredArtikulsEntries> PromptRequiredArtikuls;

        public override void Deserialize()
        {
            // Key names must be loaded first, since every ReadInt below looks up its table by one
            // of them.
            PromptsContentKeys.Deserialize();
            Prompts = ReadInt<PromptsEntries>(PromptsContentKeys.prompts);
            PromptCoordinates = ReadInt<PromptCoordinatesEntries>(PromptsContentKeys.prompt_coordinates);
            PromptFinalArtikuls = ReadInt<PromptFinalArtikulsEntries>(PromptsContentKeys.prompt_final_artikuls);
            PromptFinalInstruments = ReadInt<PromptFinalInstrumentsEntries>(PromptsContentKeys.prompt_final_instruments);
            PromptRequiredArtikuls = ReadInt<PromptRequiredArtikulsEntries>(PromptsContentKeys.prompt_required_artikuls);
            base.Deserialize();
        }
    }
}
