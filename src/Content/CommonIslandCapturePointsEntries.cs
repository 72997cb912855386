/*
 * Content row for one capture point on an island. It stores the point's number, title, position
 * text, radius, capture time and linked island object.
 */
using SolleTo.Content;

namespace Content
{
    public class CommonIslandCapturePointsEntries : ContentItem
    {
        public int id;
        public int island_id;
        public int num;
        public string title;
        public string pos;
        public float radius;
        public int capture_time;
        public int island_object_id;

        public override void Deserialize()
        {
            id = TryGetInt(ContentKeys.id, 0);
            intKey = id;

            island_id = TryGetInt(ContentKeys.island_id, 0);
            num = TryGetInt(ContentKeys.num, 0);
            title = TryGetString(ContentKeys.title, string.Empty);
            // pos is kept as the raw string and is not parsed here. An absent position reads as an
            // empty string, and an absent radius reads as 0.
            pos = TryGetString(ContentKeys.pos, string.Empty);
            radius = TryGetFloat(ContentKeys.radius, 0);
            capture_time = TryGetInt(ContentKeys.capture_time, 0);
            island_object_id = TryGetInt(ContentKeys.island_object_id, 0);

            base.Deserialize();
        }
    }
}
