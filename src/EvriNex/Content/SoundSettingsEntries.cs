/*
 * Reads the default hit sound id and the level-up sound id from content, each 0 when its key is
 * absent, before the base deserialisation runs.
 */
using SolleTo.Content;

namespace EvriNex.Content
{
    public class SoundSettingsEntries : ContentItem
    {
        public int defaultHitSoundId;
        public int levelUpSound;

        public override void Deserialize()
        {
            defaultHitSoundId = TryGetInt(GameEngineContentKeys.defaultHitSoundId, 0);
            levelUpSound = TryGetInt(GameEngineContentKeys.levelUpSound, 0);
            base.Deserialize();
        }
    }
}
