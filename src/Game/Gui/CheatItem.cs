/*
 * References to the UI widgets that make up one entry in the cheats list.
 */
using UnityEngine;

namespace Game.Gui
{
    public class CheatItem : MonoBehaviour
    {
        public UILabel title;
        public UIButton button;
        public UISprite back;
        public UISprite icon;
        public UIButton action;
    }
}
