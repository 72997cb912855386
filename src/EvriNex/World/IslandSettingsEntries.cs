/*
 * One name and value setting. It is keyed by its string id, not by an integer.
 */
using SolleTo.Content;

namespace EvriNex.World
{
	/// <summary>
	/// Defines island content map section.
	/// </summary>
	public class IslandSettingsEntries : ContentItem
	{
		public string id;
		public string name;
		public string value;
		
		public override void Deserialize ()
		{
			// The string id becomes stringKey, which is the key used for this entry instead of
			// intKey.
			id = TryGetString (GameWorldContentKeys.id); stringKey = id;
			name = TryGetString (GameWorldContentKeys.name);
			value = TryGetString (GameWorldContentKeys.value);
			
			base.Deserialize ();
		}	
	}
}
