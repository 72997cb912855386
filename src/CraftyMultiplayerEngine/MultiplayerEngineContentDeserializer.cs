using EvriNex;

namespace CraftyMultiplayerEngine
{
	public class MultiplayerEngineContentDeserializer : GameEngineContentDeserializer
	{
		/// <summary>
		/// Base content is read first, and the multiplayer map is added after it.
		/// </summary>
		protected override void Deserialize()
		{
			base.Deserialize();
			Deserialize<MultiplayerContentMap>();
		}
	}
}
