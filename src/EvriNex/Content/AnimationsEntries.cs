/*
 * Maps one animation content record onto typed fields. Deserialize reads the id, title, type and
 * bundle, with defaults of 0 or an empty string, and GetFullBundlePath joins the stored bundle to
 * a shared prefix.
 */
using SolleTo.Content;

namespace EvriNex.Content
{
    public class AnimationsEntries : ContentItem
    {
        public int id;
        public string title;
        public int type_id;
        public string bundle;

        public AnimationsEntries()
        {
        }

        public string GetFullBundlePath()
        {
            return GameEngineContentKeys.GetFullBundlePath6 + this.bundle;
        }

        public override void Deserialize()
        {
            this.id = this.TryGetInt(GameEngineContentKeys.id, 0);
            // The id doubles as the record's integer key, so it must be read before this copy.
            this.intKey = this.id;
            this.title = this.TryGetString(GameEngineContentKeys.title, string.Empty);
            this.type_id = this.TryGetInt(GameEngineContentKeys.type_id, 0);
            this.bundle = this.TryGetString(GameEngineContentKeys.bundle, string.Empty);
            base.Deserialize();
        }
    }
}
