/*
 * Fills the left-side grid with a button for each debug action from DebugButtonsManager. Init
 * fetches the singletons and clears whatever children the grid already holds. OnLogicLoaded then
 * adds the buttons that already exist and subscribes so later buttons are added too. Init must run
 * first, since the other methods use the fields it sets.
 */
namespace EvriNex.Gui
{
    using SolleTo.Infrastructure;
    using SolleTo.Utils;
    using SolleTo.Utils.Unity;
    using EvriNex.Infrastructure;

    public class SideMenuManager : Singleton
    {
        PrefabsManagerNGUI prefabsManager_;
        NguiManager nguiManager_;
        UIGrid leftSideUiGrid_;
        InputManager inputManager_;
        DebugButtonsManager debugButtonsManager_;

        public override void Init()
        {
            SingletonManager.Get(out inputManager_);
            SingletonManager.Get(out prefabsManager_);
            SingletonManager.Get(out nguiManager_);
            SingletonManager.Get(out debugButtonsManager_);

            leftSideUiGrid_ = nguiManager_.UiRoot.LeftSideGrid;

            // Walks the children from last to first, so each GetChild index stays valid.
            for (int i = leftSideUiGrid_.transform.childCount - 1; i >= 0; i--)
            {
                UnityEngine.GameObject.Destroy(leftSideUiGrid_.transform.GetChild(i).gameObject);
            }
            
            leftSideUiGrid_.Reposition();
        }

        public override void OnLogicLoaded()
        {
            for (int i = 0; i < debugButtonsManager_.Buttons.Count; ++i)
            {
                DebugButton item = debugButtonsManager_.Buttons[i];
                Add(item);
            }
            leftSideUiGrid_.Reposition();

            // Subscribing after the loop means the buttons already listed are not added twice.
            debugButtonsManager_.ButtonAdded += HandleButtonAdded;
        }

        private void HandleButtonAdded(DebugButton button)
        {
            Add(button);
        }

        /// <summary>
        /// Each button gets a fixed 50-unit sprite height and a hotkey bound to the same action, so
        /// the key and the click do the same thing.
        /// </summary>
        void Add(DebugButton button)
        {
            var nguiButton = prefabsManager_.InstantiateNGUIInAndSetUIText<UIButton>("UIButton", leftSideUiGrid_.gameObject, button.title);
            ButtonSet.Up(nguiButton, button.action, ButtonSetGroup.Hud, true, false);
            nguiButton.GetComponent<UISprite>().height = 50;
            inputManager_.AddHotkey(button.hotKey, button.action);
            leftSideUiGrid_.Reposition();
        }

        public void ToggleVisibility()
        {
            var shouldActivate = true;
            // With shouldActivate true, the argument reduces to !activeSelf, so each call flips
            // the grid; an active grid becomes inactive.
            GameObjectUtils.SwitchActive(leftSideUiGrid_.gameObject, !(leftSideUiGrid_.gameObject.activeSelf == shouldActivate));
        }
    }
}
