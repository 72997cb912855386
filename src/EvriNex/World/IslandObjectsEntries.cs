using EvriNex.ShapeEngine;

namespace EvriNex.World
{
	/// <summary>
	/// Defines island content map section.
	/// </summary>
	public class IslandObjectsEntries : ShapeInstanceEntries
	{
		public int template_id;
		
		/// <summary>
		/// Adds template_id to the shape-instance fields that the base class reads.
		/// </summary>
		public override void Deserialize ()
		{
			intKey = id;
			template_id = TryGetInt (GameWorldContentKeys.template_id);
			
			base.Deserialize ();
		}	
	}
}
