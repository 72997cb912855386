/*
 * Holds one localized text row with a language id and type id. Its key is the string id, stored in
 * stringKey rather than intKey, which fits how LangTexts is read.
 */
using SolleTo.Content;

namespace EvriNex.Content
{
    public class LangTextsEntries : ContentItem
    {
        public string id;
        public int lang_id;
        public int type_id;
        public string text;

        public override void Deserialize()
        {
            id = TryGetString(GameEngineContentKeys.id);
            stringKey = id;
            lang_id = TryGetInt(GameEngineContentKeys.lang_id);
            type_id = TryGetInt(GameEngineContentKeys.type_id);
            text = TryGetString(GameEngineContentKeys.text);

            base.Deserialize();
        }
    }
}
