/*
 * Shows a health bonus: UpdateData writes the count as "+count", e.g. 25 becomes "+25", and
 * returns true.
 */
namespace Game.Gui
{
    using UnityEngine;

    using EvriNex.Content;
    using EvriNex.Windows;
    using CraftyMultiplayerEngine;

    using Game.Gui;

    public sealed class UIHealthBonusItem : UIBaseBonusItem
    {
        public UISprite icon;
        public UILabel value;

        public override bool UpdateData()
        {
            value.text = "+" + _bonusItem.count;
            return true;
        }
    }
}
