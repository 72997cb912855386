/*
 * Content row linking an artikul to a skill, with a sum value, a multiplier value, a string value
 * and a passive flag.
 */
using SolleTo.Content;

namespace Content
{
    public class ArtikulSkillsEntries : ContentItem
    {
        public int id;
        public int artikul_id;
        public int skill_id;
        public float number_val_sum;
        public float number_val_mul;
        public string string_val;
        public int passive;

        public override void Deserialize()
        {
            id = TryGetInt(ContentKeys.id, 0);
            intKey = id;

            artikul_id = TryGetInt(ContentKeys.artikul_id, 0);
            skill_id = TryGetInt(ContentKeys.skill_id, 0);
            number_val_sum = TryGetFloat(ContentKeys.number_val_sum, 0);
            // number_val_mul falls back to 0, like number_val_sum, so a missing multiplier reads
            // as 0 and not as 1.
            number_val_mul = TryGetFloat(ContentKeys.number_val_mul, 0);
            string_val = TryGetString(ContentKeys.string_val, string.Empty);
            passive = TryGetInt(ContentKeys.passive, 0);

            base.Deserialize();
        }
    }
}
