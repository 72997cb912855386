using SolleTo.States;

namespace EvriNex {
    /// <summary>
    /// Element with actions for HUD state.
    /// </summary>
    public class HudStateItem {
        public UnityEngine.GameObject gameObject;
        // Action for ui widgets restore position.
        public System.Action<long> Updated;
        // Item name for debug.
        public string debugName;

        /// <param name="gameObject">object on hud to manipulate</param>
        public HudStateItem(UnityEngine.GameObject gameObject) {
            this.gameObject = gameObject;
            // Captured once; a later rename of the object is not reflected here.
            debugName = gameObject.name;
        }

        /// <summary>
        /// Stores the component's host object, so state switches act on the whole object.
        /// </summary>
        public HudStateItem(UnityEngine.Behaviour behaviour) {
            this.gameObject = behaviour.gameObject;
            debugName = gameObject.name;
        }
    }
}
