/*
 * Describes one hide-and-seek voxel entry read from content, with zero for any missing key; the
 * artikul property links it to the engine's artikul table through voxel_id.
 */
using EvriNex.Content;
using SolleTo.Content;

namespace HideNSeek
{
    public class HideVoxelsEntries : ContentItem
    {
        public int id;
        public int voxel_id;
        public int level_min;
        public int money_type;
        public int money_cnt;
        public int store_sort;
        public int player_sort;

        /// <summary>
        /// The artikul of this entry's voxel.
        /// </summary>
        public ArtikulsEntries artikul
        {
            get
            {
                // Scans every artikul on each access and returns the first one with the same
                // voxel_id, or null; when several match, which one comes first depends on
                // dictionary order.
                foreach (ArtikulsEntries entry in GameEngineContentMap.Artikuls.Values)
                {
                    if (entry.voxel_id == voxel_id)
                    {
                        return entry;
                    }
                }
                return null;
            }
        }

        public override void Deserialize()
        {
            id = TryGetInt(HideNseekContentKeys.id, 0);
            // Copies id into intKey, so id doubles as the entry's int key.
            intKey = id;
            voxel_id = TryGetInt(HideNseekContentKeys.voxel_id, 0);
            level_min = TryGetInt(HideNseekContentKeys.level_min, 0);
            money_type = TryGetInt(HideNseekContentKeys.money_type, 0);
            money_cnt = TryGetInt(HideNseekContentKeys.money_cnt, 0);
            store_sort = TryGetInt(HideNseekContentKeys.store_sort, 0);
            player_sort = TryGetInt(HideNseekContentKeys.player_sort, 0);
            base.Deserialize();
        }
    }
}
