/*
 * Maps each content inapp name to its App Store product id, in the same shape as the Android
 * table, with one entry for each gold product and each starter product.
 */
using System.Collections.Generic;

namespace Game.Banking
{
    // this dictionary contain pairs of inapps: key(inapp) - common game name, value(product_id) - name from iOS Connect service 
    public static class InAppsIos
    {
        /// <summary>
        /// Holds 34 entries, 18 gold and 16 starter, and in every entry the key equals the value,
        /// so a lookup here returns the name it was given. Keys must be unique, since a duplicate
        /// key makes the collection initializer throw when the class is first used. The field is
        /// not readonly, so other code can replace the whole dictionary as well as change its
        /// entries.
        /// </summary>
        public static Dictionary<string, string> List = new Dictionary<string, string>
        {
            { "com.mine.shooting.gold1", "com.mine.shooting.gold1" },
            { "com.mine.shooting.gold2", "com.mine.shooting.gold2" },
            { "com.mine.shooting.gold3", "com.mine.shooting.gold3" },
            { "com.mine.shooting.gold4", "com.mine.shooting.gold4" },
            { "com.mine.shooting.gold5", "com.mine.shooting.gold5" },
            { "com.mine.shooting.gold6", "com.mine.shooting.gold6" },
            { "com.mine.shooting.gold7", "com.mine.shooting.gold7" },
            { "com.mine.shooting.gold8", "com.mine.shooting.gold8" },
            { "com.mine.shooting.gold9", "com.mine.shooting.gold9" },
            { "com.mine.shooting.gold10", "com.mine.shooting.gold10" },
            { "com.mine.shooting.gold11", "com.mine.shooting.gold11" },
            { "com.mine.shooting.gold12", "com.mine.shooting.gold12" },
            { "com.mine.shooting.gold13", "com.mine.shooting.gold13" },
            { "com.mine.shooting.gold14", "com.mine.shooting.gold14" },
            { "com.mine.shooting.gold15", "com.mine.shooting.gold15" },
            { "com.mine.shooting.gold16", "com.mine.shooting.gold16" },
            { "com.mine.shooting.gold17", "com.mine.shooting.gold17" },
            { "com.mine.shooting.gold18", "com.mine.shooting.gold18" },

            { "com.mine.shooting.start1", "com.mine.shooting.start1" },
            { "com.mine.shooting.start2", "com.mine.shooting.start2" },
            { "com.mine.shooting.start3", "com.mine.shooting.start3" },
            { "com.mine.shooting.start4", "com.mine.shooting.start4" },
            { "com.mine.shooting.start5", "com.mine.shooting.start5" },
            { "com.mine.shooting.start6", "com.mine.shooting.start6" },
            { "com.mine.shooting.start7", "com.mine.shooting.start7" },
            { "com.mine.shooting.start8", "com.mine.shooting.start8" },
            { "com.mine.shooting.start9", "com.mine.shooting.start9" },
            { "com.mine.shooting.start10", "com.mine.shooting.start10" },
            { "com.mine.shooting.start11", "com.mine.shooting.start11" },
            { "com.mine.shooting.start12", "com.mine.shooting.start12" },
            { "com.mine.shooting.start13", "com.mine.shooting.start13" },
            { "com.mine.shooting.start14", "com.mine.shooting.start14" },
            { "com.mine.shooting.start15", "com.mine.shooting.start15" },
            { "com.mine.shooting.start16", "com.mine.shooting.start16" }
        };
    }
}
