using System;
using UnityEngine;

namespace SolleTo.Utils
{
    /// <summary>
    /// A debug action with its title and hot key.
    /// </summary>
    public class DebugButton
    {
        public string title;
        public KeyCode hotKey;
        public Action action;
        public bool toggle;
    }
}
