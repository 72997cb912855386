/*
 * Holds one material row, pairing a display title with a material_name string, and registers it
 * under its id as intKey.
 */
using SolleTo.Content;

namespace EvriNex.Content
{
    public class MaterialsEntries : ContentItem
    {
        public int id;
        public string title;
        public string material_name;

        public override void Deserialize()
        {
            id = TryGetInt(GameEngineContentKeys.id);
            intKey = id;
            title = TryGetString(GameEngineContentKeys.title);
            material_name = TryGetString(GameEngineContentKeys.material_name);

            base.Deserialize();
        }
    }
}
