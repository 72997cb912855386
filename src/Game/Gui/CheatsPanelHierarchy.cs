/*
 * References to the cheats panel's scroll list, the entry template, the back button and the info
 * area.
 */
using UnityEngine;

namespace Game.Gui
{
    public class CheatsPanelHierarchy : MonoBehaviour
    {
        public UIScrollView scroll;
        public UIGrid grid;
        public UIButton back;
        public CheatItem template;
        public UILabel infoLabel;
        public UITexture infoIcon;
    }
}
