/*
 * Shows a money bonus. UpdateData shows iconMoney and hides iconGold when the bonus's wear equals
 * 2, does the reverse otherwise, and writes "+count".
 */
namespace Game.Gui
{
    using UnityEngine;

    using EvriNex.Content;
    using EvriNex.Windows;
    using CraftyMultiplayerEngine;

    using Game.Gui;

    public sealed class UIMoneyBonusItem : UIBaseBonusItem
    {
        public UISprite iconGold;
        public UISprite iconMoney;
        public UILabel value;

        public override bool UpdateData()
        {
            var active = (_bonusItem.wear == 2);
            
            iconMoney.gameObject.SetActive(active);
            iconGold.gameObject.SetActive(!active);
            
            value.text = "+" + _bonusItem.count;
            return true;
        }
    }
}
