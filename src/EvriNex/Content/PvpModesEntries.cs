/*
 * Holds one PvP mode row with a title, a float sort_val and an integer rnd_weight, and registers
 * it under id as intKey.
 */
using SolleTo.Content;

namespace EvriNex.Content
{
	public class PvpModesEntries : ContentItem
	{
		public int id;
		public string title;
		public float sort_val;
		public int rnd_weight;

		public override void Deserialize()
		{
			id = TryGetInt(GameEngineContentKeys.id);
			intKey = id;
			title = TryGetString(GameEngineContentKeys.title);
			sort_val = TryGetFloat(GameEngineContentKeys.sort_val);
			rnd_weight = TryGetInt(GameEngineContentKeys.rnd_weight);

			base.Deserialize();
		}
	}

}
