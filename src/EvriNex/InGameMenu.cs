/*
 * Defines a menu entry and the integer codes that menu pages switch on to tell entries apart.
 */
using EvriNex.Gui;
using EvriNex.Managers;
using UnityEngine;

namespace EvriNex
{
    public class InGameMenuItem
    {
        public string title;
        public InGameMenuItemType type;
        public int code;
        public int gameStateType;

        internal string titleValue;
        internal UIButton button;

        /// <summary>
        /// The title argument is used as a localisation key and replaced by its localised text
        /// before it is stored.
        /// </summary>
        public InGameMenuItem(string title, InGameMenuItemType type, int code)
        {
                title = Localisations.Get(title);

            this.title = title;
            this.code = code;
            this.type = type;
        }
        
        public UILabel Text { get; internal set; }
    }

    /// <summary>
    /// These are plain int constants, so they compare directly with each item's int code. The
    /// values run from 100 to 123 with gaps, and each must stay unique for the menu switches to
    /// route correctly.
    /// </summary>
    public class InGameMenuItemCode
    {
        public const int ResetProgress = 103;
        public const int Logout = 101;
        public const int Login = 102;

        public const int Quit = 100;

        public const int ToggleAdminUI = 104;

        public const int Restart = 105;
        public const int SkinExporter = 106;
        public const int Return = 107;

        public const int MainSettings = 108;
        public const int Language = 109;
        public const int VideoSettings = 110;
        public const int FOV = 112;
        public const int FullScreen = 113;
        public const int AudioSettings = 114;
        public const int ControlsSettings = 115;
        public const int TouchSensitivity = 116;
        public const int SupportId = 117;
        public const int SoundVolume = 118;
        public const int MusicVolume = 119;
        public const int TouchAcceleration = 123;
    }
}
