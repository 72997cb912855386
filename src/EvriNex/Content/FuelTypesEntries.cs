/*
 * Reads a fuel type's string id and title from content, and sets stringKey to that id before
 * calling the base Deserialize.
 */
namespace EvriNex.Content
{
	using SolleTo.Content;

	public class FuelTypesEntries : ContentItem
	{
		public string id;
		public string title;

		public override void Deserialize()
		{
			this.id = this.TryGetString(GameEngineContentKeys.id, string.Empty);
			this.stringKey = this.id;
			this.title = this.TryGetString(GameEngineContentKeys.title, string.Empty);
			base.Deserialize();
		}
	}
}
