/*
 * Holds one in-app purchase row for a starter pack, with its store id, current and old price,
 * currency and pf string. StarterpacksEntries looks these rows up by id through
 * ContentMap.StarterpackInapps.
 */
using SolleTo.Content;

namespace Content
{
    public class StarterpackInappsEntries : ContentItem
    {
        public int id;
        public string title;
        public string inapp;
        public string currency;
        public float price;
        public float old_price;
        public string pf;

        public override void Deserialize()
        {
            id = TryGetInt(ContentKeys.id);
            intKey = id;
            title = TryGetString(ContentKeys.title);
            inapp = TryGetString(ContentKeys.inapp);
            price = TryGetFloat(ContentKeys.price);
            old_price = TryGetFloat(ContentKeys.old_price);
            currency = TryGetString(ContentKeys.currency);
            pf = TryGetString(ContentKeys.pf);
            base.Deserialize();
        }

        /// <summary>
        /// Lists every field except id, which is useful for logging a lookup result.
        /// </summary>
        public override string ToString()
        {
            return string.Format("StarterpackInapp: title: {0}; inapp: {1}; price: {2}; old_price: {3}; currency: {4}; pf: {5}",
                title, inapp, price, old_price, currency, pf);
        }
    }
}
