/*
 * Content row describing an ab_test. Every missing int field falls back to 0, and a missing code
 * falls back to an empty string.
 */
using SolleTo.Content;

namespace Content
{
    public class AbTestsEntries : ContentItem
    {
        public int id;
        public string code;
        public int status;
        public int percent;
        public int allow_new_user;
        public int days_in_game;
        public int start_ts;
        public int end_ts;

        public override void Deserialize()
        {
            id = TryGetInt(ContentKeys.id, 0);
            // intKey is set from id before the remaining fields are read, and base.Deserialize
            // runs last.
            intKey = id;

            code = TryGetString(ContentKeys.code, string.Empty);
            status = TryGetInt(ContentKeys.status, 0);
            percent = TryGetInt(ContentKeys.percent, 0);
            allow_new_user = TryGetInt(ContentKeys.allow_new_user, 0);
            days_in_game = TryGetInt(ContentKeys.days_in_game, 0);
            // start_ts and end_ts are stored as plain ints with no conversion; a missing value
            // reads as 0.
            start_ts = TryGetInt(ContentKeys.start_ts, 0);
            end_ts = TryGetInt(ContentKeys.end_ts, 0);

            base.Deserialize();
        }
    }
}
