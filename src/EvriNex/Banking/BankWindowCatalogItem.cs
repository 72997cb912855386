/*
 * Empty subclass of CatalogItem that gives bank catalog entries their own type.
 */
using EvriNex.Windows;

namespace EvriNex.Banking
{
    public class BankWindowCatalogItem : CatalogItem
    {
    }
}
