/*
 * Holds one row of the mobs table: title, bundle, hit points and sound settings, with
 * GetFullBundlePath prefixing the bundle name.
 */
using SolleTo.Content;

namespace EvriNex.Content
{
    public class MobsEntries : ContentItem
    {
        public int id;
        public string title;
        public string bundle;
        public int hp;
        public int idle_sound_group_id;
        public int dead_sound_id;
        /// <summary>
        /// min and max are read independently. Nothing here keeps min at or below max, and both are
        /// 0f when absent.
        /// </summary>
        public float sound_interval_min;
        public float sound_interval_max;

        public string GetFullBundlePath()
        {
            // A fixed prefix plus the bundle name; an empty bundle yields the prefix alone.
            return GameEngineContentKeys.GetFullBundlePath13 + bundle;
        }

        public override void Deserialize()
        {
            id = TryGetInt(GameEngineContentKeys.id, 0);
            intKey = id;
            title = TryGetString(GameEngineContentKeys.title, string.Empty);
            bundle = TryGetString(GameEngineContentKeys.bundle, string.Empty);
            hp = TryGetInt(GameEngineContentKeys.hp, 0);
            idle_sound_group_id = TryGetInt(GameEngineContentKeys.idle_sound_group_id, 0);
            dead_sound_id = TryGetInt(GameEngineContentKeys.dead_sound_id, 0);
            sound_interval_min = TryGetFloat(GameEngineContentKeys.sound_interval_min, 0f);
            sound_interval_max = TryGetFloat(GameEngineContentKeys.sound_interval_max, 0f);
            base.Deserialize();
        }
    }
}
