/*
 * Reads the three sections of the sounds content into shared static dictionaries keyed by each
 * entry's integer id.
 */
using System.Collections.Generic;
using SolleTo.Content;

namespace EvriNex.Sounds
{
	/// <summary>
	/// Defines game engine content map. <br />
	/// Deserializes sounds.json and split data by sections.
	/// </summary>
	public class SoundsContentMap : ContentMapBase
	{
		public static Dictionary<int, SoundsEntries>			Sounds;
		public static Dictionary<int, SoundGroupsEntries>		SoundGroups;
		public static Dictionary<int, SoundGroupLinksEntries>	SoundGroupLinks;
		
		public SoundsContentMap () : base ()
		{
		}
	
		public override void Deserialize ()
		{
			// Runs first because the section and field keys are null until it assigns them.
			SoundsContentKeys.Deserialize ();
			
			// These dictionaries are static, so each call replaces what earlier calls stored.
			Sounds = ReadInt<SoundsEntries> (SoundsContentKeys.sounds);
			SoundGroups = ReadInt<SoundGroupsEntries> (SoundsContentKeys.sound_groups);
			SoundGroupLinks = ReadInt<SoundGroupLinksEntries> (SoundsContentKeys.sound_group_links);
			
			base.Deserialize ();
		}
	}
}
