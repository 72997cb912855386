/*
 * A sealed CatalogItem subclass that declares no members of its own.
 */
using UnityEngine;
using EvriNex.Windows;
namespace Game.Gui
{
	public sealed class CommonCatalogLoaderItem : CatalogItem
	{
	}
}
