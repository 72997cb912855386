/*
 * Content row for a variant of an ab_test, with weight and number read as ints.
 */
using SolleTo.Content;

namespace Content
{
    public class AbTestVariantsEntries : ContentItem
    {
        public int id;
        public int ab_test_id;
        public int number;
        public int weight;

        public override void Deserialize()
        {
            id = TryGetInt(ContentKeys.id, 0);
            // intKey copies id, so a row without an id gets key 0.
            intKey = id;

            ab_test_id = TryGetInt(ContentKeys.ab_test_id, 0);
            number = TryGetInt(ContentKeys.number, 0);
            weight = TryGetInt(ContentKeys.weight, 0);

            base.Deserialize();
        }
    }
}
