/*
 * Holds one row of the bonus items table, read from content with 0 or 0f for each absent number.
 */
using SolleTo.Content;

namespace EvriNex.Content
{
    public class BonusItemsEntries : ContentItem
    {
        public int id;
        public int bonus_id;
        /// <summary>
        /// type_id is text here, not an int as in other tables.
        /// </summary>
        public string type_id;
        public string field;
        public int value;
        public int value2;
        public float prob;
        public float weight;
        public int flags;
        public int req_level_min;
        public int req_level_max;

        public override void Deserialize()
        {
            id = TryGetInt(GameEngineContentKeys.id, 0);
            intKey = id;
            bonus_id = TryGetInt(GameEngineContentKeys.bonus_id, 0);
            // type_id and field use the one-argument TryGetString with no fallback, unlike the
            // other strings in this content, so do not count on an empty string when the key is
            // absent.
            type_id = TryGetString(GameEngineContentKeys.type_id);
            field = TryGetString(GameEngineContentKeys.field);
            value = TryGetInt(GameEngineContentKeys.value, 0);
            value2 = TryGetInt(GameEngineContentKeys.value2, 0);
            prob = TryGetFloat(GameEngineContentKeys.prob, 0f);
            weight = TryGetFloat(GameEngineContentKeys.weight, 0f);
            flags = TryGetInt(GameEngineContentKeys.flags, 0);
            req_level_min = TryGetInt(GameEngineContentKeys.req_level_min, 0);
            req_level_max = TryGetInt(GameEngineContentKeys.req_level_max, 0);
            base.Deserialize();
        }
    }
}
