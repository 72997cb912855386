/*
 * Static forwarders let any code toggle windows through one shared WindowsManager, which must be
 * assigned to instance before either call.
 */
using UnityEngine;

namespace EvriNex.Gui
{
    public class WindowsManagerShortcut
    {
        public static WindowsManager instance;

        public static void ToggleWindow<T>() where T : class
        {
            instance.ToggleWindow<T>();
        }

        public static void ToggleWindow(GameWindow window)
        {
            instance.ToggleWindow(window, false);
        }
    }
}
