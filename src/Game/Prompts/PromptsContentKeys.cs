/*
 * Holds the key strings that every prompt entry type passes to its TryGet calls, plus five more
 * names. All are null until the static Deserialize assigns them, so it has to be called before any
 * prompt entry deserializes; otherwise those entries look up null keys.
 */
using Beebyte.Obfuscator;

namespace Game.Prompts
{
    public class PromptsContentKeys
    {
        /// <summary>
        /// id is shared by all five prompt entry types as the field copied into intKey.
        /// </summary>
        public static string id;
        
        public static string description;
        public static string zone_number;
        public static string progress;
        
        public static string prompt_id;
        public static string position;
        public static string text;

        /// <summary>
        /// artikul_id and cnt serve both the final and the required artikul entries.
        /// </summary>
        public static string artikul_id;
        public static string cnt;
        
        public static string durability_type_id;
        public static string durability_min;
        
        public static string prompts;
        public static string prompt_coordinates;
        public static string prompt_final_artikuls;
        public static string prompt_final_instruments;
        public static string prompt_required_artikuls;
        
        /// <summary>
        /// Each value equals its field's name, so calling this again just reassigns the same
        /// strings.
        /// </summary>
        [ObfuscateLiterals]
        public static void Deserialize()
        {
            id = "id";
            
            description   = "description";
            zone_number   = "zone_number";
            progress      = "progress";
            
            prompt_id     = "prompt_id";
            position      = "position";
            text          = "text";
            artikul_id = "artikul_id";
            cnt           = "cnt";
        
            durability_type_id = "durability_type_id";
            durability_min     = "durability_min";
            
            prompts = "prompts";
            prompt_coordinates = "prompt_coordinates";
            prompt_final_artikuls = "prompt_final_artikuls";
            prompt_final_instruments = "prompt_final_instruments";
            prompt_required_artikuls = "prompt_required_artikuls";
        }
    }
}
