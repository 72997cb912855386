/*
 * Holds one location row: texts, large icon and map file, group and sort order, energy, timer and
 * stars2 time, start and reward bonus ids, spawn placement, and sound and skybox settings.
 * Deserialize copies each value through the ContentItem getters with a zero or empty default, sets
 * intKey from id and then runs the base. GetFullMapPath turns map_file into a full path.
 */
using SolleTo.Content;

namespace Content
{
    public class LocationsEntries : ContentItem
    {
        public int id;
        public string title;
        public string description;
        public string task_description;
        public string large_icon;
        public string map_file;
        public int group_id;
        public int sort_val;
        public int flags;
        public int energy;
        public int timer;
        public int stars2_time;
        public int start_bonus_id;
        public int reward_bonus_id;
        public string spawn_position;
        public string spawn_rotation;
        public int sound_group_id;
        public int skybox_model_id;
        public string skybox_position;

        /// <summary>
        /// Uses GetFullMapPath4, a different ContentKeys prefix from the one in
        /// CommonIslandsEntries, so the same map_file string gives a location a different path than
        /// it gives an island.
        /// </summary>
        public string GetFullMapPath()
        {
            return ContentKeys.GetFullMapPath4 + map_file;
        }

        public override void Deserialize()
        {
            id = TryGetInt(ContentKeys.id, 0);
            intKey = id;
            title = TryGetString(ContentKeys.title, string.Empty);
            description = TryGetString(ContentKeys.description, string.Empty);
            task_description = TryGetString(ContentKeys.task_description, string.Empty);
            large_icon = TryGetString(ContentKeys.large_icon, string.Empty);
            map_file = TryGetString(ContentKeys.map_file, string.Empty);
            group_id = TryGetInt(ContentKeys.group_id, 0);
            sort_val = TryGetInt(ContentKeys.sort_val, 0);
            flags = TryGetInt(ContentKeys.flags, 0);
            energy = TryGetInt(ContentKeys.energy, 0);
            timer = TryGetInt(ContentKeys.timer, 0);
            stars2_time = TryGetInt(ContentKeys.stars2_time, 0);
            start_bonus_id = TryGetInt(ContentKeys.start_bonus_id, 0);
            reward_bonus_id = TryGetInt(ContentKeys.reward_bonus_id, 0);
            // spawn_position and spawn_rotation stay as the strings read, and this class never
            // parses them.
            spawn_position = TryGetString(ContentKeys.spawn_position, string.Empty);
            spawn_rotation = TryGetString(ContentKeys.spawn_rotation, string.Empty);
            sound_group_id = TryGetInt(ContentKeys.sound_group_id, 0);
            skybox_model_id = TryGetInt(ContentKeys.skybox_model_id, 0);
            skybox_position = TryGetString(ContentKeys.skybox_position, string.Empty);
            base.Deserialize();
        }
    }
}
