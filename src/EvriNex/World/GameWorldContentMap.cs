/*
 * Reads the islands, island objects and object models sections into static dictionaries keyed by
 * each entry's integer id.
 */
using System.Collections.Generic;
using SolleTo.Content;

namespace EvriNex.World
{
	/// <summary>
	/// Represents GameWorld.json file.
	/// </summary>
	public class GameWorldContentMap : ContentMapBase
	{
		public static Dictionary<int, IslandsEntries>			Islands;
		public static Dictionary<int, IslandObjectsEntries>		IslandObjects;
		public static Dictionary<int, ObjectModelsEntries>		ObjectModels;
		
		public GameWorldContentMap () : base ()
		{
		}
	
		public override void Deserialize ()
		{
			// Runs first because the section and field keys are null until it assigns them.
			GameWorldContentKeys.Deserialize ();
		
			Islands = ReadInt<IslandsEntries> (GameWorldContentKeys.islands);
			IslandObjects = ReadInt<IslandObjectsEntries> (GameWorldContentKeys.island_objects);
			ObjectModels = ReadInt<ObjectModelsEntries> (GameWorldContentKeys.object_models);
			
			base.Deserialize ();
		}
	}
}
