/*
 * Fills a win-streak stage row, which has no id field, so Deserialize keys it by stage instead
 * before reading the rest and calling the base Deserialize.
 */
namespace Content
{
    public class WinstreakStagesEntries : SolleTo.Content.ContentItem
    {
        public int stage;
        public int points;
        public int bonus_id;
        public int chest_artikul_id;
        
        public WinstreakStagesEntries()
        {
            
        }

        public override void Deserialize()
        {
            stage   = TryGetInt(ContentKeys.stage, 0);
            // Unlike the id-keyed rows, the key here is stage, read with default 0; the remaining
            // integers use the same default.
            intKey  = stage;
            points  = TryGetInt(ContentKeys.points, 0);
            bonus_id = TryGetInt(ContentKeys.bonus_id, 0);
            chest_artikul_id = TryGetInt(ContentKeys.chest_artikul_id, 0);
            
            base.Deserialize();
        }
    }
}
