/*
 * Loads the voxel content tables into static fields that every VoxelContentMap instance shares.
 * Deserialize loads VoxelContentKeys first, then reads one settings record and eight int-keyed
 * tables, and calls the base last.
 */
using System.Collections.Generic;
using SolleTo.Content;

namespace CraftyVoxelEngine.Content
{
    /// <summary>
    /// The voxel tables, shared in static fields; each Deserialize replaces them.
    /// </summary>
    public class VoxelContentMap : ContentMapBase
    {
        public static VoxelSettingsEntries VoxelSettings;
        public static Dictionary<int, AtlasesEntries> Atlases;
        public static Dictionary<int, DurabilityTypesEntries> DurabilityTypes;
        public static Dictionary<int, TexturesEntries> Textures;
        public static Dictionary<int, VoxelsEntries> Voxels;
        public static Dictionary<int, VoxelLogicSettingsEntries> VoxelLogicSettings;
        public static Dictionary<int, VoxelModelsEntries> VoxelModels;
        public static Dictionary<int, VoxelOptionsEntries> VoxelOptions;
        public static Dictionary<int, VoxelTexturesEntries> VoxelTextures;

        public override void Deserialize()
        {
            // This must run first, because every read below passes a VoxelContentKeys member as
            // its table name.
            VoxelContentKeys.Deserialize();
            // The settings come as one record through FillSettings, not as a dictionary.
            VoxelSettings = FillSettings<VoxelSettingsEntries>(VoxelContentKeys.voxel_settings);
            // Each table is keyed by int; an entry class such as VoxelsEntries copies its id into
            // intKey.
            Atlases = ReadInt<AtlasesEntries>(VoxelContentKeys.atlases);
            DurabilityTypes = ReadInt<DurabilityTypesEntries>(VoxelContentKeys.durability_types);
            Textures = ReadInt<TexturesEntries>(VoxelContentKeys.textures);
            Voxels = ReadInt<VoxelsEntries>(VoxelContentKeys.voxels);
            VoxelLogicSettings = ReadInt<VoxelLogicSettingsEntries>(VoxelContentKeys.voxel_logic_settings);
            VoxelModels = ReadInt<VoxelModelsEntries>(VoxelContentKeys.voxel_models);
            VoxelOptions = ReadInt<VoxelOptionsEntries>(VoxelContentKeys.voxel_options);
            VoxelTextures = ReadInt<VoxelTexturesEntries>(VoxelContentKeys.voxel_textures);
            // This runs only after all nine static fields are assigned.
            base.Deserialize();
        }
    }
}
