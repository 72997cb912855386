/*
 * Builds a currency widget from the "UICrystalWidgetProject" prefab under the given parent, wires
 * its button to open the bank on the gold tab, and keeps the crystal label in step with the player
 * model through the CrystalsAmountUpdated event. The constructor subscribes and draws once at
 * once. Dispose must be called to detach that handler and destroy the widget object; until then
 * the model's event holds a reference to this instance.
 */
using System;
using EvriNex;
using EvriNex.Banking;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using EvriNex.Player;
using Game.Banking;
using UnityEngine;

namespace Game.Gui
{
    public class CrystalsWidgetProject : GuiModlule
    {
        private MyPlayerManager playerDataManager_;
        private CrystalWidgetHierarchyProject crystalWidgetHierarchy_;

        public CrystalsWidgetProject(GameObject parent, ButtonSetGroup group)
        {
            PrefabsManagerNGUI prefabsManagerNGUI;
            SingletonManager.Get(out prefabsManagerNGUI);
            SingletonManager.Get(out playerDataManager_);

            crystalWidgetHierarchy_ = prefabsManagerNGUI.InstantiateNGUIIn<CrystalWidgetHierarchyProject>("UICrystalWidgetProject", parent);
            
            ButtonSet.Up(crystalWidgetHierarchy_.button, HandleBankClick, group);

            playerDataManager_.model.CrystalsAmountUpdated += UpdateCrystalWidget;

            // Fill the labels now so they show the current amount before any update event arrives.
            UpdateCrystalWidget();

            // Only widgets in the PlayerInfo group are registered with the HUD switcher for Pool
            // mode.
            if(group == ButtonSetGroup.PlayerInfo)
            {
                HudStateSwitcher hudStateSwitcher = SingletonManager.Get<HudStateSwitcher>();
                hudStateSwitcher.Register(HudMode.Pool, crystalWidgetHierarchy_);
            }
        }

        public void Enable(bool enable)
        {
            crystalWidgetHierarchy_.gameObject.SetActive(enable);
        }

        void HandleBankClick()
        {
            BankController.ShowBankWith(BankInappType.GOLD);
        }

        void UpdateCrystalWidget()
        {
            // The coins label is always set to 0; only the crystal label reads from the model.
            crystalWidgetHierarchy_.coinsLabel.text = string.Format("{0}", 0);
            crystalWidgetHierarchy_.crystalLabel.text = string.Format("{0}", playerDataManager_.model.CrystalsAmount);
        }

        public override void Dispose()
        {
            // Both the manager and its model are checked before the handler is detached.
            if (playerDataManager_ != null && playerDataManager_.model != null)
            {
                playerDataManager_.model.CrystalsAmountUpdated -= UpdateCrystalWidget;
            }
            
            UnityEngine.Object.Destroy(crystalWidgetHierarchy_.gameObject);
        }
    }
}
