/*
 * Holds one skill row that links a skillId to two FX ids, one for first person and one for third
 * person. The fields drop the Id suffix of their content keys. The map stores these rows as
 * SkillFXs.
 */
using SolleTo.Content;

namespace EvriNex.Content
{
	public class SkillAnimationEntries : ContentItem
	{
		public int id;
		public string title;
		public int skillId;
		public int firstPersonFX;
		public int thirdPersonFX;

		public override void Deserialize()
		{
			id = TryGetInt(GameEngineContentKeys.id);
			intKey = id;
			title = TryGetString(GameEngineContentKeys.title);
			skillId = TryGetInt(GameEngineContentKeys.skillId);
			firstPersonFX = TryGetInt(GameEngineContentKeys.firstPersonFXId);
			thirdPersonFX = TryGetInt(GameEngineContentKeys.thirdPersonFXId);
			base.Deserialize();
		}
	}
}
