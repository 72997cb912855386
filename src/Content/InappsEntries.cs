/*
 * Holds one in-app purchase row: store identifiers, title and description, price and currency, the
 * money and game money granted, a bonus id, an icon, flags and the enabled and sale markers.
 * Deserialize reads every field through the ContentItem getters, keys the row by id and calls the
 * base last. GetFullIconPath builds the icon path from a ContentKeys prefix.
 */
using SolleTo.Content;

namespace Content
{
    public class InappsEntries : ContentItem
    {
        public int id;
        public string title;
        public string description;
        public string inapp;
        public string pf;
        public int type_id;
        public int sort_val;
        public string currency;
        public float price;
        public int money_type;
        public int money;
        public int game_money_type;
        public int game_money;
        public int bonus_id;
        public string icon;
        public int flags;
        /// <summary>
        /// enabled and is_sale are kept as plain ints, and nothing in this class treats them as
        /// booleans.
        /// </summary>
        public int enabled;
        public int is_sale;
        public int old_price;

        public string GetFullIconPath()
        {
            // Appends icon directly to ContentKeys.GetFullIconPath0; an empty icon gives just the
            // prefix.
            return ContentKeys.GetFullIconPath0 + icon;
        }

        public override void Deserialize()
        {
            id = TryGetInt(ContentKeys.id, 0);
            intKey = id;
            title = TryGetString(ContentKeys.title, string.Empty);
            description = TryGetString(ContentKeys.description, string.Empty);
            inapp = TryGetString(ContentKeys.inapp, string.Empty);
            pf = TryGetString(ContentKeys.pf, string.Empty);
            type_id = TryGetInt(ContentKeys.type_id, 0);
            sort_val = TryGetInt(ContentKeys.sort_val, 0);
            currency = TryGetString(ContentKeys.currency, string.Empty);
            price = TryGetFloat(ContentKeys.price, 0f);
            // old_price is read out of field order. The reads are independent, so only two points
            // of order matter: id must come before intKey, and the base call must come last.
            old_price = TryGetInt(ContentKeys.old_price, 0);
            money_type = TryGetInt(ContentKeys.money_type, 0);
            money = TryGetInt(ContentKeys.money, 0);
            game_money_type = TryGetInt(ContentKeys.game_money_type, 0);
            game_money = TryGetInt(ContentKeys.game_money, 0);
            bonus_id = TryGetInt(ContentKeys.bonus_id, 0);
            icon = TryGetString(ContentKeys.icon, string.Empty);
            flags = TryGetInt(ContentKeys.flags, 0);
            enabled = TryGetInt(ContentKeys.enabled, 0);
            is_sale = TryGetInt(ContentKeys.is_sale, 0);
            base.Deserialize();
        }
    }
}
