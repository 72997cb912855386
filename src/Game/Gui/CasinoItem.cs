/*
 * Declares a catalog item type that adds nothing to CatalogItem.
 */
using EvriNex.Windows;

namespace Game.Gui
{
    public class CasinoItem : CatalogItem
    {
    }
}
