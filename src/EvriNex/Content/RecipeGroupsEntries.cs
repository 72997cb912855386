/*
 * Holds one recipe group row with a title and float sort_val, registered under id as intKey.
 */
using SolleTo.Content;

namespace EvriNex.Content
{
	public class RecipeGroupsEntries : ContentItem
	{
		public int id;
		public string title;
		public float sort_val;

		public override void Deserialize()
		{
			id = TryGetInt(GameEngineContentKeys.id);
			intKey = id;
			title = TryGetString(GameEngineContentKeys.title);
			sort_val = TryGetFloat(GameEngineContentKeys.sort_val);
			base.Deserialize();
		}
	}
}
