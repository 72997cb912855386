/*
 * Holds one starter pack row: texts, icons, show rules based on level and fight count, and links
 * to follow-up packs by id and delay. The inapp and InappEntry properties resolve the pack's
 * purchase row from the separately loaded ContentMap.StarterpackInapps table. Both lookups find
 * nothing until that table has been filled, so callers must read them only after content loading.
 */
using SolleTo.Content;

namespace Content
{
    public class StarterpacksEntries : ContentItem
    {
        public int id;
        public string title;
        public string sale_description;     // название на окошке о распродаже
        public string pack_description;     // на странице пака
        public int bonus_id;
        public int android_inapp_id;
        public int ios_inapp_id;
        public string icon;

        public int lifetime;        //время жизни иконки в сек

        public int min_level;       // начальный уровень пака
        public int min_combat_count;                //минимальное количество боёв для отображения пака

        public int start_show_amount;               //количество показов - игрок играет 
        public int battleover_show_amount;          //количество показов - игрок зашёл в лобби после боя

        public int is_show_by_level;        // типы показа - 0 - нет, 1 - по уровню
        public int is_show_by_fight_count;  // типы показа - 0 - нет, 1 - по количеству боёв

        public int next_expensive_pack_id;     //следующий пак
        public int next_expensive_pack_time;   //через какое время показывать (в сек) 
        public int next_cheap_pack_id;     //запасной пак
        public int next_cheap_pack_time;   //через какое время показывать (в сек) 

        public int is_important;

        public string widget_icon;

        //скидка, которая отображается в иконке и окошке информации перед прохождением обучения
        public int price_percent;


        /// <summary>
        /// The popup image uses the icon field with the starter pack popup prefix.
        /// </summary>
        public string GetFullPopupImagePath()
        {
            return ContentKeys.GetFullPopupStarterpackIconPath + icon;
        }

        /// <summary>
        /// The widget icon shares the sale icon prefix with SalesEntries, but its file name comes
        /// from widget_icon rather than icon.
        /// </summary>
        public string GetFullIconPath()
        {
            return ContentKeys.GetFullSaleIconPath + widget_icon;
        }

        /// <summary>
        /// Looks up the purchase row keyed by android_inapp_id and returns its inapp string, or
        /// string.Empty when no row has that id, so a zero or unknown id gives an empty string
        /// rather than an exception.
        /// </summary>
        public string inapp
        {
            get
            {
                var temp = 0;
                temp = android_inapp_id;
                StarterpackInappsEntries entry;
                if (ContentMap.StarterpackInapps.TryGetValue(temp, out entry))
                    return entry.inapp;
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Uses the same lookup as inapp but returns the whole row, or null when the id is missing,
        /// so callers must check for null before reading price or currency.
        /// </summary>
        public StarterpackInappsEntries InappEntry
        {
            get
            {
                var temp = 0;
                temp = android_inapp_id;
                StarterpackInappsEntries entry;
                if (ContentMap.StarterpackInapps.TryGetValue(temp, out entry))
                    return entry;
                else
                    return null;
            }
        }

        public override void Deserialize()
        {
            id = TryGetInt(ContentKeys.id);
            // intKey is the key the content tables store this row under, so it must be set from
            // id.
            intKey = id;
            title = TryGetString(ContentKeys.title);
            sale_description = TryGetString(ContentKeys.sale_description);
            pack_description = TryGetString(ContentKeys.pack_description);
            bonus_id = TryGetInt(ContentKeys.bonus_id);
            // The content key here is inapp_id, not android_inapp_id; the iOS id comes from its
            // own ios_inapp_id key.
            android_inapp_id = TryGetInt(ContentKeys.inapp_id);
            ios_inapp_id = TryGetInt(ContentKeys.ios_inapp_id);
            icon = TryGetString(ContentKeys.icon);
            lifetime = TryGetInt(ContentKeys.lifetime);
            min_level = TryGetInt(ContentKeys.min_level);
            min_combat_count = TryGetInt(ContentKeys.min_combat_count);
            start_show_amount = TryGetInt(ContentKeys.start_show_amount);
            battleover_show_amount = TryGetInt(ContentKeys.battleover_show_amount);
            is_show_by_level = TryGetInt(ContentKeys.is_show_by_level);
            is_show_by_fight_count = TryGetInt(ContentKeys.is_show_by_fight_count);

            // The expensive and cheap follow-up pack ids are read together with their delays in
            // seconds, as two separate id and time pairs.
            next_expensive_pack_id = TryGetInt(ContentKeys.next_expensive_pack_id);
            next_expensive_pack_time = TryGetInt(ContentKeys.next_expensive_pack_time);
            next_cheap_pack_id = TryGetInt(ContentKeys.next_cheap_pack_id);
            next_cheap_pack_time = TryGetInt(ContentKeys.next_cheap_pack_time);
            is_important = TryGetInt(ContentKeys.is_important);
            widget_icon = TryGetString(ContentKeys.widget_icon);
            price_percent = TryGetInt(ContentKeys.price_percent);

            base.Deserialize();
        }
    }
}
