using System;
using System.Collections.Generic;
using UnityEngine;

namespace SolleTo.Utils
{
    /// <summary>
    /// The state's debug actions; a menu shows those added so far and is told of each new one.
    /// </summary>
    public class DebugButtonsManager : Singleton
    {
        public readonly List<DebugButton> Buttons = new List<DebugButton>();

        public event Action<DebugButton> ButtonAdded;

        public DebugButton Add(string title, KeyCode hotKey, Action action, bool toggle)
        {
            DebugButton button = new DebugButton { title = title, hotKey = hotKey, action = action, toggle = toggle };
            Buttons.Add(button);
            if (ButtonAdded != null)
            {
                ButtonAdded(button);
            }
            return button;
        }

        public override void Dispose()
        {
            ButtonAdded = null;
            Buttons.Clear();
        }
    }
}
