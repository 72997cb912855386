/*
 * Fills a slot-kit row: Deserialize reads its six integer fields through TryGetInt with 0 as each
 * default, keys the row by id through the inherited intKey, then calls the base Deserialize.
 */
namespace Content
{
    public class SlotsKitsEntries : SolleTo.Content.ContentItem
    {
        public int id;
        
        public int number;
        public int need_lvl;
        public int money;
        public int money_type;
        public int artikul_id_primary;
        
        public SlotsKitsEntries()
        {
            
        }

        public override void Deserialize()
        {
            id   = TryGetInt(ContentKeys.id, 0);
            // The key is id, not number, which is read separately below as ordinary data.
            intKey = id;
            
            number = TryGetInt(ContentKeys.number, 0);
            need_lvl = TryGetInt(ContentKeys.need_lvl, 0);
            
            money = TryGetInt(ContentKeys.money, 0);
            money_type = TryGetInt(ContentKeys.money_type, 0);
            artikul_id_primary = TryGetInt(ContentKeys.artikul_id_primary, 0);
            
            base.Deserialize();
        }
    }
}
