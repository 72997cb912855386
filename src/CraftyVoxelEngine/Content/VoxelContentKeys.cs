/*
 * Holds, in static fields, the key strings and folder prefixes that the content entry classes
 * read. The fields start out null and get values only when Deserialize runs, so it must be called
 * before any entry's Deserialize or path method. Until then those methods pass null keys, and a
 * path method returns just the bundle or filename, because C# string concatenation treats null as
 * empty. Apart from the three path prefixes, each field's value equals its own name.
 */
using Beebyte.Obfuscator;

namespace CraftyVoxelEngine.Content
{
	public class VoxelContentKeys
	{
		/// <summary>
		/// Folder prefixes joined with a bundle or filename by AtlasesEntries, TexturesEntries and
		/// VoxelModelsEntries in that order; each ends in a slash, so the joined path needs no
		/// extra separator.
		/// </summary>
		public static string GetFullBundlePath4;
		public static string GetFullnamePath16;
		public static string GetFullnamePath17;
		/// <summary>
		/// Keys named after single setting values; none of the entry classes in VoxelContentEntries
		/// read them.
		/// </summary>
		public static string AOPower;
		public static string cloudsHeight;
		public static string dayLength;
		public static string dayShift;
		public static string DeathHeight;
		public static string defaultDamage;
		public static string digStartDelay;
		public static string dirtVoxelId;
		public static string DurabilityTimeSpan;
		public static string errorBlock;
		public static string errorTexture;
		public static string FixedTime;
		public static string materialAmbientColor;
		public static string materialNormalPower;
		public static string materialSkyColor;
		public static string MinimumTime;
		public static string nonInstrumentDamage;
		public static string privateIslandChunkSize;
		public static string privateIslandScale;
		public static string resourceType;
		public static string tileSize;
		public static string visibilityDistanceMobile;
		public static string visibilityDistancePC;
		public static string visibilityDistanceStart;
		/// <summary>
		/// Column keys passed to TryGetInt, TryGetString and TryGetFloat. id is read by every entry
		/// class, and title, name, value, filename and flags are shared by several of them.
		/// </summary>
		public static string id;
		public static string title;
		public static string bundle;
		public static string dig_sound_group_id;
		public static string move_sound_group_id;
		public static string filename;
		public static string flags;
		public static string model_id;
		public static string drop_artikul_id;
		public static string drop_bonus_id;
		public static string durability_type_id;
		public static string durability;
		public static string transparency;
		public static string light_color;
		public static string logic_flags;
		public static string options_flags;
		public static string sound_group_id;
		public static string name;
		public static string value;
		public static string scale_in_hand;
		public static string voxel_id;
		public static string texture_num;
		public static string texture_id;
		public static string side;
		/// <summary>
		/// Names of content groups. Seven of them match an entry class by name, for example atlases
		/// with AtlasesEntries and voxel_textures with VoxelTexturesEntries.
		/// </summary>
		public static string voxel_settings;
		public static string atlases;
		public static string durability_types;
		public static string textures;
		public static string voxels;
		public static string voxel_logic_settings;
		public static string voxel_models;
		public static string voxel_options;
		public static string voxel_textures;

		/// <summary>
		/// Assigns every field in one pass with fixed literals, so calling it a second time just
		/// writes the same values again.
		/// </summary>
		[ObfuscateLiterals]
		public static void Deserialize()
		{
			GetFullBundlePath4 = "content/atlases/";
			GetFullnamePath16 = "content/textures/";
			GetFullnamePath17 = "content/voxel_models/";
			AOPower = "AOPower";
			cloudsHeight = "cloudsHeight";
			dayLength = "dayLength";
			dayShift = "dayShift";
			DeathHeight = "DeathHeight";
			defaultDamage = "defaultDamage";
			digStartDelay = "digStartDelay";
			dirtVoxelId = "dirtVoxelId";
			DurabilityTimeSpan = "DurabilityTimeSpan";
			errorBlock = "errorBlock";
			errorTexture = "errorTexture";
			FixedTime = "FixedTime";
			materialAmbientColor = "materialAmbientColor";
			materialNormalPower = "materialNormalPower";
			materialSkyColor = "materialSkyColor";
			MinimumTime = "MinimumTime";
			nonInstrumentDamage = "nonInstrumentDamage";
			privateIslandChunkSize = "privateIslandChunkSize";
			privateIslandScale = "privateIslandScale";
			resourceType = "resourceType";
			tileSize = "tileSize";
			visibilityDistanceMobile = "visibilityDistanceMobile";
			visibilityDistancePC = "visibilityDistancePC";
			visibilityDistanceStart = "visibilityDistanceStart";
			id = "id";
			title = "title";
			bundle = "bundle";
			dig_sound_group_id = "dig_sound_group_id";
			move_sound_group_id = "move_sound_group_id";
			filename = "filename";
			flags = "flags";
			model_id = "model_id";
			drop_artikul_id = "drop_artikul_id";
			drop_bonus_id = "drop_bonus_id";
			durability_type_id = "durability_type_id";
			durability = "durability";
			transparency = "transparency";
			light_color = "light_color";
			logic_flags = "logic_flags";
			options_flags = "options_flags";
			sound_group_id = "sound_group_id";
			name = "name";
			value = "value";
			scale_in_hand = "scale_in_hand";
			voxel_id = "voxel_id";
			texture_num = "texture_num";
			texture_id = "texture_id";
			side = "side";
			voxel_settings = "voxel_settings";
			atlases = "atlases";
			durability_types = "durability_types";
			textures = "textures";
			voxels = "voxels";
			voxel_logic_settings = "voxel_logic_settings";
			voxel_models = "voxel_models";
			voxel_options = "voxel_options";
			voxel_textures = "voxel_textures";
		}
	}
}
