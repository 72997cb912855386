/*
 * Subclass of CatalogItem that adds no members of its own.
 */
using EvriNex;
using EvriNex.Windows;
using SolleTo.Infrastructure;
using JetBrains.Annotations;
using UnityEngine;

namespace Game.Stocks
{
	public class StarterpackCatalogItem : CatalogItem
	{
	}
}
