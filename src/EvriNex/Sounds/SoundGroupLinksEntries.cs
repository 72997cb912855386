using SolleTo.Content;

namespace EvriNex.Sounds
{
	/// <summary>
	/// Defines JSON content entry of sound_group_links entry in sounds.json.
	/// </summary>
	public class SoundGroupLinksEntries : ContentItem
	{
		public int id;
		public int group_id;
		public int sound_id;
		
		public SoundGroupLinksEntries () : base ()
		{
		}
		
		public override void Deserialize ()
		{
			// id also becomes intKey, the key this entry has in its section's map; a missing id
			// gives 0.
			id = TryGetInt (SoundsContentKeys.id, 0); intKey = id;
			group_id = TryGetInt (SoundsContentKeys.group_id);
			sound_id = TryGetInt (SoundsContentKeys.sound_id);
			
			base.Deserialize ();
		}	
	}
}
