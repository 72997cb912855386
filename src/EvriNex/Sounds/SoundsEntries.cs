/*
 * Content row for one sound. Deserialize reads each field by key, with 0 or an empty string as the
 * fallback, and the two path methods append the desktop or mobile file name to a fixed prefix.
 */
using SolleTo.Content;

namespace EvriNex.Sounds
{
    public class SoundsEntries : ContentItem
    {
        public int id;
        public string title;
        public string filename;
        public string filename_mobile;
        public int inbuilt;

        public string GetFullnamePath()
        {
            return SoundsContentKeys.GetFullnamePath21 + filename;
        }

        public string GetFullnameMobilePath()
        {
            return SoundsContentKeys.GetFullnameMobilePath22 + filename_mobile;
        }

        public override void Deserialize()
        {
            id = TryGetInt(SoundsContentKeys.id, 0);
            // The id is copied into intKey before base.Deserialize runs.
            intKey = id;
            title = TryGetString(SoundsContentKeys.title, string.Empty);
            filename = TryGetString(SoundsContentKeys.filename, string.Empty);
            filename_mobile = TryGetString(SoundsContentKeys.filename_mobile, string.Empty);
            inbuilt = TryGetInt(SoundsContentKeys.inbuilt, 0);
            base.Deserialize();
        }
    }
}
