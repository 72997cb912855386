/*
 * Holds the JSON key names of the game world content and two path prefixes as static strings. All
 * of them stay null until Deserialize assigns them. GameWorldContentMap calls Deserialize before
 * it reads any section, and the entry classes then use these keys to read their fields.
 * ObjectModelsEntries puts GetFullBundlePath14 in front of its bundle name to build a full path.
 */
using Beebyte.Obfuscator;

namespace EvriNex.World
{
	/// <summary>
	/// Defines keys of GameWorld.json file.
	/// </summary>
	public class GameWorldContentKeys
	{
		/// <summary>
		/// Path prefixes; GetFullBundlePath14 is put in front of an object model's bundle name.
		/// </summary>
		public static string GetFullClientMapPath1;
		public static string GetFullBundlePath14;
		
		public static string id;
		public static string name;
		public static string value;
		public static string template_id;
		public static string map_file;
		public static string client_map_file;
		public static string changeable_area_x1;
		public static string changeable_area_x2;
		public static string changeable_area_z1;
		public static string changeable_area_z2;
		
		public static string sound_group_id;
		public static string skybox_model_id;
		public static string skybox_position;
		public static string prerendered_mesh;
		
		public static string title;
		public static string bundle;
	
		public static string island_settings;
		public static string islands;
		public static string island_objects;
		public static string object_models;
		
		/// <summary>
		/// Must run before any world entry reads a key or a path is built; calling it again assigns
		/// the same values.
		/// </summary>
		[ObfuscateLiterals]
		public static void Deserialize ()
		{
			GetFullClientMapPath1 = "content/island_maps/";
			GetFullBundlePath14 = "content/object_models/";
		
			 id = "id";
			 name = "name";
			 value = "value";
			 template_id = "template_id";
			 map_file = "map_file";
			 client_map_file = "client_map_file";
			 changeable_area_x1 = "changeable_area_x1";
			 changeable_area_x2 = "changeable_area_x2";
			 changeable_area_z1 = "changeable_area_z1";
			 changeable_area_z2 = "changeable_area_z2";
			
			sound_group_id = "sound_group_id";
			skybox_model_id = "skybox_model_id";
			skybox_position = "skybox_position";
			prerendered_mesh = "prerendered_mesh";
		
			 title = "title";
			 bundle = "bundle";
		
			 island_settings = "island_settings";
			 islands = "islands";
			 island_objects = "island_objects";
			 object_models = "object_models";
		}
	}
}
