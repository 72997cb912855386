/*
 * Declares an empty subclass of CatalogItem that adds no members of its own.
 */
using UnityEngine;

namespace Game.Gui
{
    using SolleTo.Infrastructure;
    using EvriNex.Windows;

    public class CatalogLobbyGotchaItem : CatalogItem
    {
    }
}
