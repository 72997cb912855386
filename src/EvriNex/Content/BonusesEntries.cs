/*
 * Reads one bonus record into typed fields, defaulting missing numbers to 0 and a missing title to
 * empty, and keys the record by its id.
 */
using SolleTo.Content;

namespace EvriNex.Content
{
    public class BonusesEntries : ContentItem
    {
        public int id;
        public string title;
        public int drop_size;
        public int drop_size_max;

        public BonusesEntries()
        {
        }

        public override void Deserialize()
        {
            this.id = this.TryGetInt(GameEngineContentKeys.id, 0);
            this.intKey = this.id;
            this.title = this.TryGetString(GameEngineContentKeys.title, string.Empty);
            this.drop_size = this.TryGetInt(GameEngineContentKeys.drop_size, 0);
            this.drop_size_max = this.TryGetInt(GameEngineContentKeys.drop_size_max, 0);
            // Base deserialization runs last, after every field and the key are set.
            base.Deserialize();
        }
    }
}
