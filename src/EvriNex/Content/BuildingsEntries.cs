/*
 * Reads one building record (its id, fuel type id and title) with 0 or empty defaults, and uses
 * the id as the record's integer key.
 */
using SolleTo.Content;
using EvriNex;

namespace EvriNex.Content
{
    /// <summary>
    /// Buildings
    /// </summary>
    public class BuildingsEntries : ContentItem
    {
        public int id;
        public int fuel_type_id;
        public string title;

        public BuildingsEntries()
        {
        }

        public override void Deserialize()
        {
            this.id = this.TryGetInt(GameEngineContentKeys.id, 0);
            this.intKey = this.id;
            // A missing fuel type reads as 0.
            this.fuel_type_id = this.TryGetInt(GameEngineContentKeys.fuel_type_id, 0);
            this.title = this.TryGetString(GameEngineContentKeys.title, string.Empty);
            base.Deserialize();
        }
    }
}
