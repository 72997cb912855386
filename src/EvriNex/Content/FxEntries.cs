/*
 * Holds one effect entry read from content: an int id that also becomes intKey, a title, a type_id
 * kept as a string, an int hide_default that defaults to 0, and a bundle name. GetFullBundlePath
 * appends the bundle name to the GetFullBundlePath12 prefix rather than an atlas prefix.
 */
namespace EvriNex.Content
{
	using SolleTo.Content;

	public class FxEntries : ContentItem
	{
		public int hide_default = 0;
		public int id = 0;
		public string title;
		public string type_id;
		public string bundle;

		public string GetFullBundlePath()
		{
			return GameEngineContentKeys.GetFullBundlePath12 + this.bundle;
		}

		public override void Deserialize()
		{
			this.id = this.TryGetInt(GameEngineContentKeys.id, 0);
			this.intKey = this.id;
			this.title = this.TryGetString(GameEngineContentKeys.title, string.Empty);
			this.type_id = this.TryGetString(GameEngineContentKeys.type_id, string.Empty);
			this.hide_default = this.TryGetInt(GameEngineContentKeys.hide_default, 0);
			this.bundle = this.TryGetString(GameEngineContentKeys.bundle, string.Empty);
			base.Deserialize();
		}
	}
}
