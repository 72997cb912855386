/*
 * Maps each content inapp name to its Google Play product id, for use in both directions.
 * GetOriginInappId looks up by key when products are registered, priced or bought.
 * GetCommonInappId searches the values to turn a store id back into a content name when a purchase
 * arrives. A name with no entry is never registered with the store and gets no price string.
 */
using System.Collections.Generic;

namespace Game.Banking
{
    // this dictionary contain pairs of inapps: key(inapp) - common game name, value(product_definition_id) - name from GoogleConsole service 
    public static class InAppsAndroid
    {
        /// <summary>
        /// Holds 34 entries: 18 gold products and 16 starter products. Keys must be unique, since a
        /// duplicate key makes the collection initializer throw when the class is first used.
        /// Values should also be unique, because the reverse lookup takes the first matching value.
        /// The field is readonly, but the dictionary's contents can still be changed at run time.
        /// </summary>
        public static readonly Dictionary<string, string> List = new Dictionary<string, string>
        {
            { "com.mine.shooting.gold1", "com.mine.shootingand.gold1" },
            { "com.mine.shooting.gold2", "com.mine.shootingand.gold2" },
            { "com.mine.shooting.gold3", "com.mine.shootingand.gold3" },
            { "com.mine.shooting.gold4", "com.mine.shootingand.gold4" },
            { "com.mine.shooting.gold5", "com.mine.shootingand.gold5" },
            { "com.mine.shooting.gold6", "com.mine.shootingand.gold6" },
            { "com.mine.shooting.gold7", "com.mine.shootingand.gold7" },
            { "com.mine.shooting.gold8", "com.mine.shootingand.gold8" },
            { "com.mine.shooting.gold9", "com.mine.shootingand.gold9" },
            { "com.mine.shooting.gold10", "com.mine.shootingand.gold10" },
            { "com.mine.shooting.gold11", "com.mine.shootingand.gold11" },
            { "com.mine.shooting.gold12", "com.mine.shootingand.gold12" },
            { "com.mine.shooting.gold13", "com.mine.shootingand.gold13" },
            { "com.mine.shooting.gold14", "com.mine.shootingand.gold14" },
            { "com.mine.shooting.gold15", "com.mine.shootingand.gold15" },
            { "com.mine.shooting.gold16", "com.mine.shootingand.gold16" },
            { "com.mine.shooting.gold17", "com.mine.shootingand.gold17" },
            { "com.mine.shooting.gold18", "com.mine.shootingand.gold18" },

            { "com.mine.shooting.start1", "com.mine.shootingand.start1" },
            { "com.mine.shooting.start2", "com.mine.shootingand.start2" },
            { "com.mine.shooting.start3", "com.mine.shootingand.start3" },
            { "com.mine.shooting.start4", "com.mine.shootingand.start4" },
            { "com.mine.shooting.start5", "com.mine.shootingand.start5" },
            { "com.mine.shooting.start6", "com.mine.shootingand.start6" },
            { "com.mine.shooting.start7", "com.mine.shootingand.start7" },
            { "com.mine.shooting.start8", "com.mine.shootingand.start8" },
            { "com.mine.shooting.start9", "com.mine.shootingand.start9" },
            { "com.mine.shooting.start10", "com.mine.shootingand.start10" },
            { "com.mine.shooting.start11", "com.mine.shootingand.start11" },
            { "com.mine.shooting.start12", "com.mine.shootingand.start12" },
            { "com.mine.shooting.start13", "com.mine.shootingand.start13" },
            { "com.mine.shooting.start14", "com.mine.shootingand.start14" },
            { "com.mine.shooting.start15", "com.mine.shootingand.start15" },
            { "com.mine.shooting.start16", "com.mine.shootingand.start16" }
        };
    }
}
