/*
 * Holds the widgets of one stat row: icon, title, value, comparison arrow and difference label.
 */
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Content;
using UnityEngine;

namespace Game.Gui
{
    public class ShopHudParam : MonoBehaviour
    {
        public UISprite icon;
        public UILabel title;
        public UILabel value;
        public UISprite arrow;
        public UILabel diff;
    }
}
