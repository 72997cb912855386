/*
 * Holds one menu entry. The constructor takes a localisation key and stores the translated text in
 * title, while the label and button are left for code in the same assembly to set.
 */
using SolleTo.Infrastructure;

namespace Game.Gui
{
    public class InGameMenuItemProject
    {
        public InGameMenuItemProject(string title, InGameMenuItemTypeProject type, int code)
        {
            title = Localisations.Get(title);

            this.title = title;
            this.code = code;
            this.type = type;
        }

        public UILabel Text { get; internal set; }

        public string title;

        public InGameMenuItemTypeProject type;

        public int code;

        public int gameStateType;

        internal string titleValue;
        internal UIButton button;
    }
}
