/*
 * Content row for an axis-aligned box on an island, read as six int bounds from x1 to z2.
 */
using SolleTo.Content;

namespace Content
{
    public class CommonIslandInvariableAreasEntries : ContentItem
    {
        public int id;
        public int island_id;
        public int x1;
        public int x2;
        public int y1;
        public int y2;
        public int z1;
        public int z2;

        public override void Deserialize()
        {
            id = TryGetInt(ContentKeys.id, 0);
            intKey = id;

            island_id = TryGetInt(ContentKeys.island_id, 0);
            // The bounds are read as given. The code does not check that x1 ≤ x2, y1 ≤ y2 or z1 ≤
            // z2, and each bound falls back to 0.
            x1 = TryGetInt(ContentKeys.x1, 0);
            x2 = TryGetInt(ContentKeys.x2, 0);
            y1 = TryGetInt(ContentKeys.y1, 0);
            y2 = TryGetInt(ContentKeys.y2, 0);
            z1 = TryGetInt(ContentKeys.z1, 0);
            z2 = TryGetInt(ContentKeys.z2, 0);

            base.Deserialize();
        }
    }
}
