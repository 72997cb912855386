/*
 * Holds one nickname row with its deploy_on integer, and registers it under id as intKey.
 */
using SolleTo.Content;

namespace EvriNex.Content
{
	public class NicknamesEntries : ContentItem
	{
		public int id;
		public string nickname;
		public int deploy_on;

		public override void Deserialize()
		{
			id = TryGetInt(GameEngineContentKeys.id);
			intKey = id;
			nickname = TryGetString(GameEngineContentKeys.nickname);
			deploy_on = TryGetInt(GameEngineContentKeys.deploy_on);
			base.Deserialize();
		}
	}
}
