using EvriNex.Infrastructure;

namespace EvriNex.Gui
{
    /// <summary>
    /// A HUD module: builds its widgets from prefabs under the UI root and registers them with the
    /// HUD state switcher, which shows them in the states of their masks.
    /// </summary>
    public abstract class HeadUpDisplay : GuiModlule
    {
        protected NguiManager nguiManager;
        protected PrefabsManagerNGUI prefabsManager;
        protected HudStateSwitcher hudStateSwitcher;

        protected HeadUpDisplay()
        {
            SingletonManager.Get(out nguiManager);
            SingletonManager.Get(out prefabsManager);
            SingletonManager.Get(out hudStateSwitcher);
        }

        public override void Dispose()
        {
        }
    }
}
