/*
 * An empty CatalogItem subclass, used as the item type of the bonus popup's CatalogLoader.
 */
using EvriNex.Windows;

namespace Game.Gui
{
    public class PopupBonusItemCatalogItem : CatalogItem
    {
    }
}
