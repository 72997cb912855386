/*
 * Obsolete window that builds the prompts-purchase prefab under the NGUI root, fills its price and
 * count labels from project settings and wires the buy button to TryBuyPrompts.
 */
using Content;
using SolleTo.Infrastructure;
using EvriNex;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using System;

namespace Game.Gui
{
    [Obsolete]
    public class BuyPromptsWindow : GameWindow
    {
        public BuyPromptsWindow () : base(true, true)
        {
            PrefabsManagerNGUI prefabsManagerNGUI;
            SingletonManager.Get<PrefabsManagerNGUI>(out prefabsManagerNGUI);

            BuyPromptsWindowHierarchy windowHierarchy =
                prefabsManagerNGUI.InstantiateNGUIIn<BuyPromptsWindowHierarchy>("UIBuyPromptsWindow", nguiManager.UiRoot.gameObject);

            windowHierarchy.promptsPrice.text = ContentMap.ProjectSettings.promptsPriceInCrystals.ToString();
            // The pack count gets a leading plus sign, so 5 is shown as "+5".
            windowHierarchy.promptsCount.text = string.Format("+{0}", ContentMap.ProjectSettings.promptsCountInPack);

            ButtonSet.Up(windowHierarchy.buyButton, TryBuyPrompts, ButtonSetGroup.InWindow, true);

            SetContent(windowHierarchy.transform);
        }

        private void TryBuyPrompts ()
        {
        }
    }
}
