/*
 * Fills a PvP top-rewards row from its content data. Deserialize reads six integers through
 * TryGetInt, passing 0 as each default, copies id into the inherited intKey, and only then calls
 * the base Deserialize.
 */
namespace Content
{
    public class PvpTopRewardsEntries : SolleTo.Content.ContentItem
    {
        public int    id;
        public int    island_id;
        public int    team_type;
        public int    pos;
        public int    cups;
        public int    bonus_id;
        
        public PvpTopRewardsEntries()
        {
            
        }

        public override void Deserialize()
        {
            id          = TryGetInt(ContentKeys.id, 0);
            // intKey takes whatever id was read, so it is 0 whenever id came back as the default
            // 0.
            intKey      = id;
            island_id   = TryGetInt(ContentKeys.island_id, 0);
            team_type   = TryGetInt(ContentKeys.team_type, 0);
            pos         = TryGetInt(ContentKeys.pos, 0);
            cups        = TryGetInt(ContentKeys.cups, 0);
            bonus_id    = TryGetInt(ContentKeys.bonus_id, 0);
            
            base.Deserialize();
        }
    }
}
