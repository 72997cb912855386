/*
 * Content row choosing a skin for one side on an island. Missing ids read as 0.
 */
using SolleTo.Content;

namespace Content
{
    public class CommonIslandPlayerSkinsEntries : ContentItem
    {
        public int id;
        public int island_id;
        public int side_id;
        public int skin_id;

        public override void Deserialize()
        {
            id = TryGetInt(ContentKeys.id, 0);
            intKey = id;

            island_id = TryGetInt(ContentKeys.island_id, 0);
            side_id = TryGetInt(ContentKeys.side_id, 0);
            skin_id = TryGetInt(ContentKeys.skin_id, 0);

            base.Deserialize();
        }
    }
}
