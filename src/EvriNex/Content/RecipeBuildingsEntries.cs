/*
 * Holds one row linking a recipe_id to a building_id, registered under its own id as intKey.
 */
using SolleTo.Content;

namespace EvriNex.Content
{
	public class RecipeBuildingsEntries : ContentItem
	{
		public int id;
		public int recipe_id;
		public int building_id;

		public override void Deserialize()
		{
			id = TryGetInt(GameEngineContentKeys.id);
			intKey = id;
			recipe_id = TryGetInt(GameEngineContentKeys.recipe_id);
			building_id = TryGetInt(GameEngineContentKeys.building_id);
			base.Deserialize();
		}
	}
}
