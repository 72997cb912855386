/*
 * Clan window whose content is built each time it becomes visible and destroyed when it is hidden;
 * the hierarchy's back button closes it through the windows manager.
 */
using Game;
using EvriNex;
using SolleTo.Infrastructure;
using EvriNex.Content;
using EvriNex.Infrastructure;

namespace Game.Gui
{
    public class ClanWindow : GameWindow
    {
        private ClanHierarchy windowHierarchy_;
        
        public ClanWindow() : base(false, false)
        {
            // Subscribing in the constructor ties the hierarchy's lifetime to visibility, so each
            // show instantiates a fresh prefab and each hide destroys it.
            ViewChanged += OnViewChanged;
        }

        private void OnViewChanged(object sender, BoolEventArguments boolEventArguments)
        {
            if (Visible)
            {
                PrefabsManagerNGUI prefabsManager;
                SingletonManager.Get(out prefabsManager);

                windowHierarchy_ = prefabsManager.InstantiateNGUIIn<ClanHierarchy>("UIClanWindow", nguiManager.UiRoot.gameObject);

                windowHierarchy_.BackButton.OnBackButton += OnBackButton;
                
                SetContent(windowHierarchy_.gameObject.transform, true, true);
            }
            else
            {
                UnityEngine.Object.Destroy(windowHierarchy_.gameObject);
            }
        }

        private void OnBackButton ()
        {
            // The back button goes through the same ToggleWindow call that outside callers use.
            ToggleWindow();
        }
        
        public void ToggleWindow()
        {
            windowsManager.ToggleWindow(this, false);
        }
    }
}
