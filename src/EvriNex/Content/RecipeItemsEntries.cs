/*
 * Holds one recipe item row, tying a recipe_id to an artikul_id and artikul_cnt at integer
 * coordinates x and y. It is registered under its own id as intKey.
 */
using SolleTo.Content;

namespace EvriNex.Content
{
	public class RecipeItemsEntries : ContentItem
	{
		public int id;
		public int recipe_id;
		public int x;
		public int y;
		public int artikul_id;
		public int artikul_cnt;

		public override void Deserialize()
		{
			id = TryGetInt(GameEngineContentKeys.id);
			intKey = id;
			recipe_id = TryGetInt(GameEngineContentKeys.recipe_id);
			x = TryGetInt(GameEngineContentKeys.x);
			y = TryGetInt(GameEngineContentKeys.y);
			artikul_id = TryGetInt(GameEngineContentKeys.artikul_id);
			artikul_cnt = TryGetInt(GameEngineContentKeys.artikul_cnt);
			base.Deserialize();
		}
	}
}
