/*
 * Holds UI references for a kill cam panel: widget, description and title labels, icon sprite and
 * background sprite.
 */
using UnityEngine;

namespace Modules.KillCam
{
    public class KillerWeaponDescriptionHierarchy : MonoBehaviour
    {
        public UIWidget widget;
        public UILabel description;
        public UILabel itemTitle;
        public UI2DSprite itemIcon;
        public UISprite itemBack;
    }
}
