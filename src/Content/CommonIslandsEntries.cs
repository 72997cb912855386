/*
 * Holds one island row read from content: ids and text, icon and map file names, player and level
 * limits, timers, point and reward values, capture settings, and killcam, death and skybox
 * placement strings. Deserialize fills every field through the ContentItem getters, keys the row
 * by id and then hands over to the base class. The two path methods join a ContentKeys prefix to a
 * stored file name. Each read passes its own default of 0, 0f or an empty string.
 */
using SolleTo.Content;

namespace Content
{
    public class CommonIslandsEntries : ContentItem
    {
        public int id;
        public string title;
        public string loading_description;
        public string large_icon;
        public string large_icon_preview;
        public string map_file;
        public int map_size;
        public int mode_id;
        public int flags;
        public int players_limit;
        public int level_limit;
        public int ttl;
        public int forbidden_time_left;
        public int idle_timeout;
        public int hide_timeout;
        public int seek_timeout;
        public int hide_players_limit;
        public int hide_points;
        public int seek_points;
        public int kill_points;
        public int exp_for_point;
        public int team_reward_money;
        public float critical_height;
        public int sound_group_id;
        public string killcam_position;
        public string killcam_rotation;
        public string death_coordinate;
        public int skybox_model_id;
        public string skybox_position;
        public int step_score_reward_money;
        public int score_reward_money_type;
        public int score_reward_money_count;
        public int capture_need_score;
        public int capture_points_timeout;
        public int capture_team_score;
        public int capture_player_score;
        public string prerendered_mesh;

        /// <summary>
        /// Joins ContentKeys.GetFullLargeIconPath2 and large_icon with no separator, so it gives a
        /// useful path only after Deserialize has run; with large_icon empty it returns the prefix
        /// alone.
        /// </summary>
        public string GetFullLargeIconPath()
        {
            return ContentKeys.GetFullLargeIconPath2 + large_icon;
        }

        /// <summary>
        /// Joins the map name the same way: with map_file "island.map" the result is
        /// GetFullMapPath3 followed directly by "island.map". The prefix differs from the one
        /// LocationsEntries uses.
        /// </summary>
        public string GetFullMapPath()
        {
            return ContentKeys.GetFullMapPath3 + map_file;
        }

        public override void Deserialize()
        {
            // id is read first because intKey on the next line copies it.
            id = TryGetInt(ContentKeys.id, 0);
            intKey = id;
            title = TryGetString(ContentKeys.title, string.Empty);
            loading_description = TryGetString(ContentKeys.loading_description, string.Empty);
            large_icon = TryGetString(ContentKeys.large_icon, string.Empty);
            large_icon_preview = TryGetString(ContentKeys.large_icon_preview, string.Empty);
            map_file = TryGetString(ContentKeys.map_file, string.Empty);
            map_size = TryGetInt(ContentKeys.map_size, 0);
            mode_id = TryGetInt(ContentKeys.mode_id, 0);
            flags = TryGetInt(ContentKeys.flags, 0);
            players_limit = TryGetInt(ContentKeys.players_limit, 0);
            level_limit = TryGetInt(ContentKeys.level_limit, 0);
            ttl = TryGetInt(ContentKeys.ttl, 0);
            forbidden_time_left = TryGetInt(ContentKeys.forbidden_time_left, 0);
            idle_timeout = TryGetInt(ContentKeys.idle_timeout, 0);
            hide_timeout = TryGetInt(ContentKeys.hide_timeout, 0);
            seek_timeout = TryGetInt(ContentKeys.seek_timeout, 0);
            hide_players_limit = TryGetInt(ContentKeys.hide_players_limit, 0);
            hide_points = TryGetInt(ContentKeys.hide_points, 0);
            seek_points = TryGetInt(ContentKeys.seek_points, 0);
            kill_points = TryGetInt(ContentKeys.kill_points, 0);
            exp_for_point = TryGetInt(ContentKeys.exp_for_point, 0);
            team_reward_money = TryGetInt(ContentKeys.team_reward_money, 0);
            // critical_height is the only float in this row. The killcam, death and skybox strings
            // below are stored as read, and nothing in this class parses them.
            critical_height = TryGetFloat(ContentKeys.critical_height, 0f);
            sound_group_id = TryGetInt(ContentKeys.sound_group_id, 0);
            killcam_position = TryGetString(ContentKeys.killcam_position, string.Empty);
            killcam_rotation = TryGetString(ContentKeys.killcam_rotation, string.Empty);
            death_coordinate = TryGetString(ContentKeys.death_coordinate, string.Empty);
            skybox_model_id = TryGetInt(ContentKeys.skybox_model_id, 0);
            skybox_position = TryGetString(ContentKeys.skybox_position, string.Empty);
            step_score_reward_money = TryGetInt(ContentKeys.step_score_reward_money, 0);
            score_reward_money_type = TryGetInt(ContentKeys.score_reward_money_type, 0);
            score_reward_money_count = TryGetInt(ContentKeys.score_reward_money_count, 0);
            capture_need_score = TryGetInt(ContentKeys.capture_need_score, 0);
            capture_points_timeout = TryGetInt(ContentKeys.capture_points_timeout, 0);
            capture_team_score = TryGetInt(ContentKeys.capture_team_score, 0);
            capture_player_score = TryGetInt(ContentKeys.capture_player_score, 0);
            prerendered_mesh = TryGetString(ContentKeys.prerendered_mesh, string.Empty);
            // The base call comes last, after every field is set, so whatever
            // ContentItem.Deserialize does runs on a filled object.
            base.Deserialize();
        }
    }
}
