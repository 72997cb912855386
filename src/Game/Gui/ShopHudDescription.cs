/*
 * Holds one description row's icon texture and text label.
 */
using SolleTo.Utils;
using UnityEngine;

namespace Game.Gui
{
    public class ShopHudDescription : MonoBehaviour
    {
        public UITexture icon;
        public UILabel label;
    }
}
