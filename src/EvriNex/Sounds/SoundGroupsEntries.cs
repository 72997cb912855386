using SolleTo.Content;

namespace EvriNex.Sounds
{
	/// <summary>
	/// Defines JSON content entry of sound_groups entry in sounds.json.
	/// </summary>
	public class SoundGroupsEntries : ContentItem
	{
		public int		id;
		public string	title;
		
		public SoundGroupsEntries () : base ()
		{
		}
		
		public override void Deserialize ()
		{
			// id doubles as intKey, the map key for this group; a missing id gives 0.
			id = TryGetInt (SoundsContentKeys.id, 0); intKey = id;
			title = TryGetString (SoundsContentKeys.title);
			
			base.Deserialize ();
		}	
	}
}
