using UnityEngine;
using EvriNex.NGui;
using EvriNex.Windows;
using TmpPlugin;
namespace Game.Gui
{
	/// <summary>
	/// Sealed subclass with no members of its own; all behaviour comes from CatalogItem.
	/// </summary>
	public sealed class CommonCatalogLoaderItem : CatalogItem
	{
	}
}
