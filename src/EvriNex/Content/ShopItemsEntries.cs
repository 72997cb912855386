/*
 * Holds one row of the shop items table, plus links, set after loading, that chain items into an
 * upgrade sequence through upgrade and downgrade. The list methods walk those links from this
 * item, and each walk ends at a null link.
 */
using System.Collections.Generic;
using SolleTo.Content;

namespace EvriNex.Content
{
    public class ShopItemsEntries : ContentItem
    {
        public int id;
        public string title;
        public string description;
        public string entity_table_name;
        public string entity_id;
        public int entity_cnt;
        public int money_type;
        public int money_cnt;
        public int hidden;
        public int soft_off;
        public int sort_val;
        public int min_level;
        public int categoryId;

        /// <summary>
        /// Linked after loading: the artikul the item sells, the level it needs, and its neighbours
        /// in the upgrade chain.
        /// </summary>
        public ArtikulsEntries artikul;
        /// <summary>
        /// These linked fields are null until other code sets them, and a null upgrade marks the
        /// top of the chain.
        /// </summary>
        public int artikulId;
        public int requiredLevel;
        public ShopItemsEntries upgrade;
        public ShopItemsEntries downgrade;

        public bool IsMaxUpgrade
        {
            // True only at the top of the chain; a hidden top item still counts.
            get { return upgrade == null; }
        }

        /// <summary>
        /// This item and the items above it (or below it, with downgrades), nearest first; hidden
        /// items left out when skipHidden is set.
        /// </summary>
        public List<ShopItemsEntries> GetUpgradeList(bool downgrades, bool skipHidden)
        {
            var result = new List<ShopItemsEntries>();
            // Take a chain A to B to C with B hidden. Upgrades from A with skipHidden give [A, C];
            // downgrades from C without it give [C, B, A].
            for (ShopItemsEntries item = this; item != null; item = downgrades ? item.downgrade : item.upgrade)
            {
                // Only hidden == 1 counts as hidden; any other value is shown.
                if (!skipHidden || item.hidden != 1)
                {
                    result.Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// The whole chain from its lowest item to its highest.
        /// </summary>
        public List<ShopItemsEntries> GetFullUpgradeList()
        {
            // On B of A, B, C, the list [B, A] is reversed to [A, B], then C's upward list [C] is
            // appended, giving [A, B, C].
            List<ShopItemsEntries> result = GetUpgradeList(true, false);
            result.Reverse();
            if (upgrade != null)
            {
                result.AddRange(upgrade.GetUpgradeList(false, false));
            }
            return result;
        }

        public ShopItemsEntries GetNextNonHiddenUpgrade()
        {
            // Starts at upgrade, so this item itself is never returned; the result is null when
            // every higher item is hidden.
            for (ShopItemsEntries item = upgrade; item != null; item = item.upgrade)
            {
                if (item.hidden != 1)
                {
                    return item;
                }
            }
            return null;
        }

        public ShopItemsEntries GetMaxNonHiddenUpgrade()
        {
            List<ShopItemsEntries> upgrades = GetUpgradeList(false, true);
            // The list holds this item unless it is hidden. If it and all above it are hidden,
            // this item is returned anyway.
            return upgrades.Count > 0 ? upgrades[upgrades.Count - 1] : this;
        }

        public override void Deserialize()
        {
            id = TryGetInt(GameEngineContentKeys.id, 0);
            intKey = id;
            title = TryGetString(GameEngineContentKeys.title, string.Empty);
            description = TryGetString(GameEngineContentKeys.description, string.Empty);
            entity_table_name = TryGetString(GameEngineContentKeys.entity_table_name, string.Empty);
            entity_id = TryGetString(GameEngineContentKeys.entity_id, string.Empty);
            entity_cnt = TryGetInt(GameEngineContentKeys.entity_cnt, 0);
            money_type = TryGetInt(GameEngineContentKeys.money_type, 0);
            money_cnt = TryGetInt(GameEngineContentKeys.money_cnt, 0);
            hidden = TryGetInt(GameEngineContentKeys.hidden, 0);
            soft_off = TryGetInt(GameEngineContentKeys.soft_off, 0);
            sort_val = TryGetInt(GameEngineContentKeys.sort_val, 0);
            min_level = TryGetInt(GameEngineContentKeys.min_level, 0);
            // categoryId is read from the type_id key.
            categoryId = TryGetInt(GameEngineContentKeys.type_id, 0);
            base.Deserialize();
        }
    }
}
