/*
 * Holds one row of the artikul models table: id, title and a bundle name that GetFullBundlePath
 * prefixes with a fixed path.
 */
using SolleTo.Content;

namespace EvriNex.Content
{
    public class ArtikulModelsEntries : ContentItem
    {
        public int id;
        public string title;
        public string bundle;

        public string GetFullBundlePath()
        {
            // An empty bundle yields the prefix alone.
            return GameEngineContentKeys.GetFullBundlePath10 + bundle;
        }

        public override void Deserialize()
        {
            id = TryGetInt(GameEngineContentKeys.id, 0);
            intKey = id;
            title = TryGetString(GameEngineContentKeys.title, string.Empty);
            bundle = TryGetString(GameEngineContentKeys.bundle, string.Empty);
            base.Deserialize();
        }
    }
}
