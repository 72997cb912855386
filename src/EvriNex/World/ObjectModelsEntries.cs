/*
 * An object model entry read by integer id, with a title and the name of its bundle.
 */
using SolleTo.Content;

namespace EvriNex.World
{
	/// <summary>
	/// Defines island content map section.
	/// </summary>
	public class ObjectModelsEntries : ContentItem
	{
		public int		id;
		public string	title;
		public string	bundle;
		
		/// <summary>
		/// Joins the object models prefix and the bundle name, so a bundle "tree" gives
		/// "content/object_models/tree".
		/// </summary>
		public string GetFullBundlePath ()
		{
			return GameWorldContentKeys.GetFullBundlePath14 + bundle;
		}
		
		public override void Deserialize ()
		{
			id = TryGetInt (GameWorldContentKeys.id); intKey = id;
			title = TryGetString (GameWorldContentKeys.title);
			bundle = TryGetString (GameWorldContentKeys.bundle);
			
			base.Deserialize ();
		}	
	}
}
