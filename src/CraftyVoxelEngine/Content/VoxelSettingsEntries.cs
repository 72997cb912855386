/*
 * Holds the global voxel settings as one record of floats, ints and strings. Deserialize reads
 * each field under its VoxelContentKeys key, passing 0, 0f or an empty string as the fallback,
 * then calls the base.
 */
using SolleTo.Content;

namespace CraftyVoxelEngine.Content
{
    /// <summary>
    /// VoxelContentMap fills this through FillSettings as a single record, so unlike the table
    /// entries it sets no intKey.
    /// </summary>
    public class VoxelSettingsEntries : ContentItem
    {
        public float AOPower;
        public float cloudsHeight;
        public float dayLength;
        public float dayShift;
        public float DeathHeight;
        public float defaultDamage;
        public float digStartDelay;
        public float DurabilityTimeSpan;
        public float FixedTime;
        public float materialNormalPower;
        public float MinimumTime;
        public float nonInstrumentDamage;
        public float privateIslandScale;
        public float visibilityDistanceMobile;
        public float visibilityDistancePC;
        public float visibilityDistanceStart;
        public int dirtVoxelId;
        public int errorBlock;
        public int privateIslandChunkSize;
        public int tileSize;
        public int resourceType;
        /// <summary>
        /// These stay as text. An absent one arrives as the empty string passed as fallback, so
        /// code that parses a colour must handle empty input.
        /// </summary>
        public string errorTexture;
        public string materialAmbientColor;
        public string materialSkyColor;

        public override void Deserialize()
        {
            // Every float falls back to 0f, so a setting missing from the content reads the same
            // as an explicit zero; nothing here tells the two apart.
            AOPower = TryGetFloat(VoxelContentKeys.AOPower, 0f);
            cloudsHeight = TryGetFloat(VoxelContentKeys.cloudsHeight, 0f);
            dayLength = TryGetFloat(VoxelContentKeys.dayLength, 0f);
            dayShift = TryGetFloat(VoxelContentKeys.dayShift, 0f);
            DeathHeight = TryGetFloat(VoxelContentKeys.DeathHeight, 0f);
            defaultDamage = TryGetFloat(VoxelContentKeys.defaultDamage, 0f);
            digStartDelay = TryGetFloat(VoxelContentKeys.digStartDelay, 0f);
            DurabilityTimeSpan = TryGetFloat(VoxelContentKeys.DurabilityTimeSpan, 0f);
            FixedTime = TryGetFloat(VoxelContentKeys.FixedTime, 0f);
            materialNormalPower = TryGetFloat(VoxelContentKeys.materialNormalPower, 0f);
            MinimumTime = TryGetFloat(VoxelContentKeys.MinimumTime, 0f);
            nonInstrumentDamage = TryGetFloat(VoxelContentKeys.nonInstrumentDamage, 0f);
            privateIslandScale = TryGetFloat(VoxelContentKeys.privateIslandScale, 0f);
            visibilityDistanceMobile = TryGetFloat(VoxelContentKeys.visibilityDistanceMobile, 0f);
            visibilityDistancePC = TryGetFloat(VoxelContentKeys.visibilityDistancePC, 0f);
            visibilityDistanceStart = TryGetFloat(VoxelContentKeys.visibilityDistanceStart, 0f);
            // The ints fall back to 0 the same way, so an absent dirtVoxelId or errorBlock yields
            // 0 rather than an error.
            dirtVoxelId = TryGetInt(VoxelContentKeys.dirtVoxelId, 0);
            errorBlock = TryGetInt(VoxelContentKeys.errorBlock, 0);
            privateIslandChunkSize = TryGetInt(VoxelContentKeys.privateIslandChunkSize, 0);
            tileSize = TryGetInt(VoxelContentKeys.tileSize, 0);
            resourceType = TryGetInt(VoxelContentKeys.resourceType, 0);
            errorTexture = TryGetString(VoxelContentKeys.errorTexture, string.Empty);
            materialAmbientColor = TryGetString(VoxelContentKeys.materialAmbientColor, string.Empty);
            materialSkyColor = TryGetString(VoxelContentKeys.materialSkyColor, string.Empty);
            // This is called only after every field is set.
            base.Deserialize();
        }
    }
}
