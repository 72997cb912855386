/*
 * Content row pairing an island with a voxel id. Both ids fall back to 0 when absent.
 */
using SolleTo.Content;

namespace Content
{
    public class CommonIslandExVoxelsEntries : ContentItem
    {
        public int id;
        public int island_id;
        public int voxel_id;

        public override void Deserialize()
        {
            id = TryGetInt(ContentKeys.id, 0);
            intKey = id;

            island_id = TryGetInt(ContentKeys.island_id, 0);
            voxel_id = TryGetInt(ContentKeys.voxel_id, 0);

            base.Deserialize();
        }
    }
}
