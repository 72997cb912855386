/*
 * Holds references to the buttons and user-id label of a battle settings prefab.
 */
using UnityEngine;

namespace Game.Gui
{
    public class UISettingsBattleWindowProjectHierarchy : MonoBehaviour
    {
        public UIButton settings;
        public UIButton exitBattle;
        public UIButton gotoBattle;
        public UILabel userId;
        public UIButton showFPSMeter;
    }
}
