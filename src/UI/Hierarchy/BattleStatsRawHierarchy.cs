/*
 * Holds the references for one row of a battle stats table. These are arrow, background and reward
 * sprites, a table and container for layout, level and reward labels, and four
 * BattleStatsItemHierarchy cells for place, nickname, score and kills.
 */
using UnityEngine;

namespace UI.Hierarchy
{
    public class BattleStatsRawHierarchy : MonoBehaviour
    {
        public UISprite arrowUpSprite;
        public UISprite arrowDownSprite;
        public UISprite background;
        public UITable table;
        public UIWidget container;
        public BattleStatsItemHierarchy place;
        public BattleStatsItemHierarchy nickname;
        public BattleStatsItemHierarchy score;
        public BattleStatsItemHierarchy kills;
        public UILabel lvlLabel;
        public UILabel rewardLabel;
        public UISprite rewardIcon;
    }
}
