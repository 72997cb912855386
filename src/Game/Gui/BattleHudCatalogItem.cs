/*
 * Catalog item subclass used by the battle HUD; it adds no members.
 */
using EvriNex.Windows;

namespace Game.Gui
{
	public class BattleHudCatalogItem : CatalogItem
	{
	}
}
