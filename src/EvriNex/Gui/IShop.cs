using System.Collections.Generic;
using EvriNex.Content;

namespace EvriNex.Gui
{
    /// <summary>
    /// A shop window: the items on sale and their categories by name.
    /// </summary>
    public interface IShop
    {
        void GetShopItems(out List<ShopItemsEntries> entries, out Dictionary<string, ShopCategory> categories);
    }
}
