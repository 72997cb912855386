/*
 * Holds one skin entry of the content data: its title, gender, pictures, asset bundle, price and
 * sort order. Deserialize reads these from the item's keyed values, and the path methods build
 * full asset paths by putting a fixed prefix in front of the stored names.
 */
using SolleTo.Content;

namespace EvriNex.Content
{
    public class SkinsEntries : ContentItem
    {
        public int id;
        public string title;
        public int gender;
        public string picture;
        public string preview_picture;
        public string bundle;
        public int hide_default;
        public int money_type;
        public int money_cnt;
        public int sort_val;

        /// <summary>
        /// A skin hidden by default is not offered.
        /// </summary>
        public bool IsValid
        {
            get { return hide_default == 0; }
        }

        public string GetFullPicturePath()
        {
            // The prefix is joined to the stored name as it is, so an empty picture name yields
            // the bare prefix.
            return GameEngineContentKeys.GetFullPicturePath17 + picture;
        }

        public string GetFullPreviewPicturePath()
        {
            return GameEngineContentKeys.GetFullPreviewPicturePath18 + preview_picture;
        }

        public string GetFullBundlePath()
        {
            return GameEngineContentKeys.GetFullBundlePath20 + bundle;
        }

        /// <summary>
        /// Every key falls back to 0 or an empty string when absent, so an entry without
        /// hide_default counts as valid. intKey takes the id, so the item is keyed by it.
        /// base.Deserialize runs last, after every field is set.
        /// </summary>
        public override void Deserialize()
        {
            id = TryGetInt(GameEngineContentKeys.id, 0);
            intKey = id;
            title = TryGetString(GameEngineContentKeys.title, string.Empty);
            gender = TryGetInt(GameEngineContentKeys.gender, 0);
            picture = TryGetString(GameEngineContentKeys.picture, string.Empty);
            preview_picture = TryGetString(GameEngineContentKeys.preview_picture, string.Empty);
            bundle = TryGetString(GameEngineContentKeys.bundle, string.Empty);
            hide_default = TryGetInt(GameEngineContentKeys.hide_default, 0);
            money_type = TryGetInt(GameEngineContentKeys.money_type, 0);
            money_cnt = TryGetInt(GameEngineContentKeys.money_cnt, 0);
            sort_val = TryGetInt(GameEngineContentKeys.sort_val, 0);
            base.Deserialize();
        }
    }
}
