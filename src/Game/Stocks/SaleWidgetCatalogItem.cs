/*
 * Declares SaleWidgetCatalogItem, a CatalogItem subclass with no members of its own.
 */
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Content;
using EvriNex.Infrastructure;
using EvriNex.Windows;
using UnityEngine;


namespace Game.Stocks
{
    public class SaleWidgetCatalogItem : CatalogItem { }
}
