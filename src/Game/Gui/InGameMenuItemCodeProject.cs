/*
 * Integer codes that identify menu items. They are passed when items are added and matched in the
 * menus' switch statements on item.code. They are const so they can serve as case labels, and each
 * value must stay unique so a switch cannot mistake one item for another.
 */
namespace Game.Gui
{
    public class InGameMenuItemCodeProject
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
