/*
 * Content row for one island, filled field by field in Deserialize with 0 or an empty string as
 * each fallback. Besides the title and map file names, it carries x and z bounds for the
 * changeable area, a sound group, a skybox model with its position string and a prerendered mesh
 * name. GetFullClientMapPath appends the client map file name to a fixed prefix.
 */
using SolleTo.Content;

namespace EvriNex.World
{
    public class IslandsEntries : ContentItem
    {
        public int id;
        public string title;
        public int template_id;
        public string map_file;
        public string client_map_file;
        /// <summary>
        /// The bounds are stored exactly as read; this class neither orders nor checks them.
        /// </summary>
        public int changeable_area_x1;
        public int changeable_area_x2;
        public int changeable_area_z1;
        public int changeable_area_z2;
        public int sound_group_id;
        public int skybox_model_id;
        public string skybox_position;
        public string prerendered_mesh;

        public string GetFullClientMapPath()
        {
            return GameWorldContentKeys.GetFullClientMapPath1 + client_map_file;
        }

        public override void Deserialize()
        {
            id = TryGetInt(GameWorldContentKeys.id, 0);
            // The id is copied into intKey before base.Deserialize runs.
            intKey = id;
            title = TryGetString(GameWorldContentKeys.title, string.Empty);
            template_id = TryGetInt(GameWorldContentKeys.template_id, 0);
            map_file = TryGetString(GameWorldContentKeys.map_file, string.Empty);
            client_map_file = TryGetString(GameWorldContentKeys.client_map_file, string.Empty);
            changeable_area_x1 = TryGetInt(GameWorldContentKeys.changeable_area_x1, 0);
            changeable_area_x2 = TryGetInt(GameWorldContentKeys.changeable_area_x2, 0);
            changeable_area_z1 = TryGetInt(GameWorldContentKeys.changeable_area_z1, 0);
            changeable_area_z2 = TryGetInt(GameWorldContentKeys.changeable_area_z2, 0);
            sound_group_id = TryGetInt(GameWorldContentKeys.sound_group_id, 0);
            skybox_model_id = TryGetInt(GameWorldContentKeys.skybox_model_id, 0);
            skybox_position = TryGetString(GameWorldContentKeys.skybox_position, string.Empty);
            prerendered_mesh = TryGetString(GameWorldContentKeys.prerendered_mesh, string.Empty);
            base.Deserialize();
        }
    }
}
