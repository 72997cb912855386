/*
 * Holds one experience level row: the exp value, a bonus id, money1 and money2, death, exit and
 * suicide penalties, an icon, a rating range, max_level and hp values. Deserialize reads each
 * field using MultiplayerContentKeys rather than ContentKeys, sets intKey from id and calls the
 * base last.
 */
using SolleTo.Content;

namespace CraftyMultiplayerEngine
{
    public class ExpLevelsEntries : ContentItem
    {
        public int id;
        public int exp;
        public int bonus_id;
        public int money1;
        public int money2;
        public int penalty_death;
        public int penalty_exit_battle;
        public int penalty_suicide_death;
        public string icon;
        public int min_rating;
        public int max_rating;
        public int max_level;
        public int hp;
        public int hp_max;

        public override void Deserialize()
        {
            id = TryGetInt(MultiplayerContentKeys.id, 0);
            intKey = id;
            exp = TryGetInt(MultiplayerContentKeys.exp, 0);
            bonus_id = TryGetInt(MultiplayerContentKeys.bonus_id, 0);
            money1 = TryGetInt(MultiplayerContentKeys.money1, 0);
            money2 = TryGetInt(MultiplayerContentKeys.money2, 0);
            penalty_death = TryGetInt(MultiplayerContentKeys.penalty_death, 0);
            penalty_exit_battle = TryGetInt(MultiplayerContentKeys.penalty_exit_battle, 0);
            penalty_suicide_death = TryGetInt(MultiplayerContentKeys.penalty_suicide_death, 0);
            // icon is stored as a bare name. Unlike the content rows, this class has no method
            // that builds a full path from it.
            icon = TryGetString(MultiplayerContentKeys.icon, string.Empty);
            min_rating = TryGetInt(MultiplayerContentKeys.min_rating, 0);
            max_rating = TryGetInt(MultiplayerContentKeys.max_rating, 0);
            max_level = TryGetInt(MultiplayerContentKeys.max_level, 0);
            hp = TryGetInt(MultiplayerContentKeys.hp, 0);
            hp_max = TryGetInt(MultiplayerContentKeys.hp_max, 0);
            base.Deserialize();
        }
    }
}
