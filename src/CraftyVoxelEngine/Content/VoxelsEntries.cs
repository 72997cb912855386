/*
 * Holds one row of the voxels table, which Deserialize reads from content with 0 or an empty
 * string for each absent field.
 */
using SolleTo.Content;

namespace CraftyVoxelEngine.Content
{
    public class VoxelsEntries : ContentItem
    {
        public int id;
        public string title;
        /// <summary>
        /// Like logic_flags and options_flags, this is kept as a raw int; this class reads no bits
        /// from it.
        /// </summary>
        public int flags;
        public int model_id;
        public int drop_artikul_id;
        public int drop_bonus_id;
        public int durability_type_id;
        public int durability;
        public int transparency;
        /// <summary>
        /// Kept as text; an absent colour is the empty string, not null.
        /// </summary>
        public string light_color;
        public int logic_flags;
        public int options_flags;
        public int sound_group_id;

        public override void Deserialize()
        {
            id = TryGetInt(VoxelContentKeys.id, 0);
            // intKey mirrors id, so a row with no id gets key 0, like any other such row.
            intKey = id;
            title = TryGetString(VoxelContentKeys.title, string.Empty);
            flags = TryGetInt(VoxelContentKeys.flags, 0);
            model_id = TryGetInt(VoxelContentKeys.model_id, 0);
            drop_artikul_id = TryGetInt(VoxelContentKeys.drop_artikul_id, 0);
            drop_bonus_id = TryGetInt(VoxelContentKeys.drop_bonus_id, 0);
            durability_type_id = TryGetInt(VoxelContentKeys.durability_type_id, 0);
            durability = TryGetInt(VoxelContentKeys.durability, 0);
            transparency = TryGetInt(VoxelContentKeys.transparency, 0);
            light_color = TryGetString(VoxelContentKeys.light_color, string.Empty);
            logic_flags = TryGetInt(VoxelContentKeys.logic_flags, 0);
            options_flags = TryGetInt(VoxelContentKeys.options_flags, 0);
            sound_group_id = TryGetInt(VoxelContentKeys.sound_group_id, 0);
            base.Deserialize();
        }
    }
}
