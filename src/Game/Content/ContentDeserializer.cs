/*
 * Loads the engine's base content first, then the game's content map and its prompts map, in that
 * order.
 */
using Content;
using CraftyMultiplayerEngine;
using Game.Prompts;

namespace Game.Content
{
    public class ContentDeserializer : MultiplayerEngineContentDeserializer
    {
        protected override void Deserialize()
        {
            base.Deserialize();
            Deserialize<ContentMap>();
            Deserialize<PromptsContentMap>();
        }
    }
}
