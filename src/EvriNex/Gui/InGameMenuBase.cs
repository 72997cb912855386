/*
 * Shared base for in-game menu pages: loads the persisted user settings and creates an empty
 * MenuWindow, which derived constructors fill because the base constructor runs first.
 */
using SolleTo.Infrastructure;
using EvriNex.Infrastructure;
using EvriNex.Managers;
using EvriNex.Sounds;
using EvriNex.Splashes;

namespace EvriNex.Gui
{
    public class InGameMenuBase
    {
        protected PersistanceUserSettings userSettings;
        
        public MenuWindow MenuWindow { get; private set; }
        
        public InGameMenuBase()
        {
            PersistanceManager.Get(out userSettings);
            
            MenuWindow = new MenuWindow();
        }    
    }
}
