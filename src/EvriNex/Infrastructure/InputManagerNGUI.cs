using System;
using SolleTo.Infrastructure;
using UnityEngine;

namespace EvriNex.Infrastructure
{
    /// <summary>
    /// The input manager of the NGUI screens: also follows the finger on the move zone (MoveTouch),
    /// which the joystick widget draws under.
    /// </summary>
    public class InputManagerNGUI : InputManager
    {
        /// <summary>
        /// A finger on the screen.
        /// </summary>
        public class Touch
        {
            public int fingerId;
            public Vector2 position;
        }

        /// <summary>
        /// The finger moving the player, or null.
        /// </summary>
        public Touch MoveTouch { get; private set; }

        public event Action MoveTouchUpdated;

        /// <summary>
        /// The pointer held down stands for a finger: on the move zone it is MoveTouch, elsewhere it
        /// turns the view.
        /// </summary>
        protected override void UnityUpdate()
        {
            base.UnityUpdate();
            bool pressed = Input.GetMouseButton(0);
            bool inMoveZone = pressed && MobileInput.IsInInputZone(Pointer, MobileInputType.Move);
            MobileInput.HasRotate = pressed && !inMoveZone;
            if (inMoveZone || MoveTouch != null)
            {
                MoveTouch = inMoveZone ? new Touch { position = Pointer } : null;
                if (MoveTouchUpdated != null)
                {
                    MoveTouchUpdated();
                }
            }
        }
    }
}
