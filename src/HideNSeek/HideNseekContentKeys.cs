/*
 * Holds the key names used by the hide-and-seek content as static strings. They stay null until
 * Deserialize assigns them, so it must run before any lookup uses them. Each field receives a
 * string equal to its own name.
 */
using EvriNex;

namespace HideNSeek
{
    public class HideNseekContentKeys
    {
        public static string ANIMATIONS_ID_HIDEVOXEL;
        public static string hideAndSeekHiderSpeedBoost;
        public static string hideAndSeekSeekerSpeedBoost;
        public static string hideVoxelsCount;
        public static string HIDE_VOXELS_CHEST_ID;
        public static string id;
        public static string voxel_id;
        public static string level_min;
        public static string money_type;
        public static string money_cnt;
        public static string store_sort;
        public static string player_sort;

        public static string hide_seek_settings;
        public static string hide_voxels;

        [Beebyte.Obfuscator.ObfuscateLiterals]
        public static void Deserialize()
        {
            ANIMATIONS_ID_HIDEVOXEL = "ANIMATIONS_ID_HIDEVOXEL";
            hideAndSeekHiderSpeedBoost = "hideAndSeekHiderSpeedBoost";
            hideAndSeekSeekerSpeedBoost = "hideAndSeekSeekerSpeedBoost";
            hideVoxelsCount = "hideVoxelsCount";
            HIDE_VOXELS_CHEST_ID = "HIDE_VOXELS_CHEST_ID";
            id = "id";
            voxel_id = "voxel_id";
            level_min = "level_min";
            money_type = "money_type";
            money_cnt = "money_cnt";
            store_sort = "store_sort";
            player_sort = "player_sort";
            hide_seek_settings = "hide_seek_settings";
            hide_voxels = "hide_voxels";
        }
    }
}
