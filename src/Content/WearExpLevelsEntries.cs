/*
 * Fills a wear experience-level row: Deserialize reads seven integer fields with 0 defaults and
 * sets the inherited intKey from id before calling the base Deserialize.
 */
namespace Content
{
    public class WearExpLevelsEntries : SolleTo.Content.ContentItem
    {
        public int    id;
        public int    exp;
        public int    bonus_id;
        public int    money1;
        public int    money2;
        public int    hp;
        public int    hp_max;

        public WearExpLevelsEntries()
        {
            
        }

        public override void Deserialize()
        {
            id     = TryGetInt(ContentKeys.id, 0);
            // Assigned right after id is read, so intKey matches id for every row this method
            // fills.
            intKey = id;
            exp    = TryGetInt(ContentKeys.exp, 0);
            bonus_id    = TryGetInt(ContentKeys.bonus_id, 0);
            money1    = TryGetInt(ContentKeys.money1, 0);
            money2    = TryGetInt(ContentKeys.money2, 0);
            hp    = TryGetInt(ContentKeys.hp, 0);
            hp_max    = TryGetInt(ContentKeys.hp_max, 0);
            
            base.Deserialize();
        }
    }
}
