/*
 * Holds the hide-and-seek mode settings read from one content item. Every value defaults to zero
 * when its key is missing, and base.Deserialize runs only after all the fields are filled.
 */
using SolleTo.Content;

namespace HideNSeek
{
    public class HideSeekSettingsEntries : ContentItem
    {
        public int ANIMATIONS_ID_HIDEVOXEL;
        public float hideAndSeekHiderSpeedBoost;
        public float hideAndSeekSeekerSpeedBoost;
        public int hideVoxelsCount;
        public int HIDE_VOXELS_CHEST_ID;

        public override void Deserialize()
        {
            ANIMATIONS_ID_HIDEVOXEL = TryGetInt(HideNseekContentKeys.ANIMATIONS_ID_HIDEVOXEL, 0);
            hideAndSeekHiderSpeedBoost = TryGetFloat(HideNseekContentKeys.hideAndSeekHiderSpeedBoost, 0f);
            hideAndSeekSeekerSpeedBoost = TryGetFloat(HideNseekContentKeys.hideAndSeekSeekerSpeedBoost, 0f);
            hideVoxelsCount = TryGetInt(HideNseekContentKeys.hideVoxelsCount, 0);
            HIDE_VOXELS_CHEST_ID = TryGetInt(HideNseekContentKeys.HIDE_VOXELS_CHEST_ID, 0);
            base.Deserialize();
        }
    }
}
