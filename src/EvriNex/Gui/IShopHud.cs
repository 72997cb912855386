using System;
using EvriNex.Content;

namespace EvriNex.Gui
{
    /// <summary>
    /// The shop HUD as the network shop and the tutorial see it: its state and the buy and upgrade
    /// requests it raises (answered true when sent).
    /// </summary>
    public interface IShopHud
    {
        bool IsOpened { get; }

        bool IsUpgrades { get; }

        event Func<ShopItemsEntries, bool, bool> OnBuy;

        event Func<ShopItemsEntries, bool> OnUpgrade;
    }
}
