/*
 * Shared base for in-game menus: loads the persisted user settings and creates the menu window
 * that each derived menu fills in its constructor.
 */
using EvriNex.Managers;

namespace Game.Gui
{
    public class InGameMenuBaseProject
    {
        public InGameMenuBaseProject()
        {
            PersistanceManager.Get(out userSettings);

            MenuWindow = new MenuWindowProject();
        }

        public MenuWindowProject MenuWindow { get; private set; }
        
        protected PersistanceUserSettings userSettings;
    }
}
