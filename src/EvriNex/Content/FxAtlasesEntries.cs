/*
 * Holds an effects atlas entry (id, title, material name and bundle name) filled from content,
 * with intKey set from id. GetFullBundlePath puts a shared prefix in front of the bundle name, so
 * an empty or null bundle yields the bare prefix.
 */
namespace EvriNex.Content
{
	using SolleTo.Content;

	public class FxAtlasesEntries : ContentItem
	{
		public int id = 0;
		public string title;
		public string material_name;
		public string bundle;

		public string GetFullBundlePath()
		{
			return GameEngineContentKeys.GetFullFxAtlasBundlePath + this.bundle;
		}

		public override void Deserialize()
		{
			this.id = this.TryGetInt(GameEngineContentKeys.id, 0);
			this.intKey = this.id;
			this.title = this.TryGetString(GameEngineContentKeys.title, string.Empty);
			this.intKey = this.id;
			this.material_name = this.TryGetString(GameEngineContentKeys.material_name, string.Empty);
			this.bundle = this.TryGetString(GameEngineContentKeys.bundle, string.Empty);
			base.Deserialize();
		}
	}
}
