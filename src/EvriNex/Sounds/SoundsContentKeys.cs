/*
 * Holds the JSON key names and sound path prefixes as static strings. All of them stay null until
 * Deserialize assigns them. SoundsContentMap calls it before reading any section, and the entry
 * classes read these keys while they parse.
 */
using Beebyte.Obfuscator;

namespace EvriNex.Sounds
{
	/// <summary>
	/// Defines content keys for JSON files.
	/// </summary>
	public class SoundsContentKeys
	{
		public static string GetFullnamePath21;
		public static string GetFullnameMobilePath22;
		
		public static string id;
		public static string title;
		public static string filename;
		public static string filename_mobile;
		public static string inbuilt;
		
		public static string group_id;
		public static string sound_id;
		
		public static string sounds;
		public static string sound_groups;
		public static string sound_group_links;
		
		/// <summary>
		/// Must run before any sound entry reads a key; calling it again assigns the same values.
		/// </summary>
		[ObfuscateLiterals]
		public static void Deserialize ()
		{
			GetFullnamePath21 = "content/sounds/";
			GetFullnameMobilePath22 = "content/sounds/";
			
			id = "id";
			title = "title";
			filename = "filename";
			filename_mobile = "filename_mobile";
			inbuilt = "inbuilt";
			
			group_id = "group_id";
			sound_id = "sound_id";
			
			sounds = "sounds";
			sound_groups = "sound_groups";
			sound_group_links = "sound_group_links";
		}
	}
}
