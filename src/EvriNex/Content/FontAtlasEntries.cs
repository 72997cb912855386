/*
 * Holds one font atlas entry (an id, a language id and a bundle name) read from content. It builds
 * the bundle's full path by putting a shared prefix in front of the name.
 */
namespace EvriNex.Content
{
	using SolleTo.Content;

	public class FontAtlasEntries : ContentItem
	{
		public int id = 0;
		public int lang_id = 0;
		public string bundle;

		public string GetFullBundlePath()
		{
			// String concatenation treats a null bundle as empty, so before Deserialize this
			// returns just the prefix.
			return GameEngineContentKeys.GetFullFontAtlasBundlePath + this.bundle;
		}

		public override void Deserialize()
		{
			this.id = this.TryGetInt(GameEngineContentKeys.id, 0);
			this.lang_id = this.TryGetInt(GameEngineContentKeys.lang_id, 0);
			// intKey is taken from lang_id, not from id.
			this.intKey = this.lang_id;
			this.bundle = this.TryGetString(GameEngineContentKeys.bundle, string.Empty);
			base.Deserialize();
		}
	}
}
