/*
 * Holds the prefab's controls for the settings panel, filled in the prefab and read by
 * SettingsWindowProject. It does no work itself; renaming or removing a field breaks the prefab's
 * serialized link and the code that uses it.
 */
using UnityEngine;

namespace Game.Gui
{
    public sealed class UISettingsWindowProjectHierarchy : MonoBehaviour
    {
        public UIWidget content;
        public UISlider sensitivity;
        public UIToggle autoFire;
        public UIToggle autoAim;
        public UIToggle autoChangeWeapon;
        public UIToggle music;
        public UIToggle sound;
        public UIWidget soundsContainer;
        public UILabel userID;

        public UIButton changeNick;
        public UIWidget changeNickContainer;
        public UIWidget nickContainer;

        public UIButton close;
        public UIButton hideGUI;

        public UIWidget socialContainer;

        public UIWidget graphicsContainer;

        /// <summary>
        /// Each quality level has a button, a border sprite and a label, which InitGraphics
        /// restyles together.
        /// </summary>
        public UIButton low;
        public UISprite lowBorder;
        public UILabel lowLabel;

        public UIButton middle;
        public UISprite middleBorder;
        public UILabel middleLabel;

        public UIButton high;
        public UISprite highBorder;
        public UILabel highLabel;
    }
}
