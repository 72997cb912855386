/*
 * Holds one skill row's icon texture and title label.
 */
using UnityEngine;

namespace Game.Gui
{
    public class ShopHudIconParam : MonoBehaviour
    {
        public UITexture icon;
        public UILabel title;
    }
}
