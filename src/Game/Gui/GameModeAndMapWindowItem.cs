using EvriNex.Windows;

namespace Game.Gui
{
    /// <summary>
    /// A map card of the mode and map window; its picture is loaded by the group's catalog loader.
    /// </summary>
    public class GameModeAndMapWindowItem : CatalogItem
    {
    }
}
