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
        /// A finger that goes down on the move zone is MoveTouch until it lifts, wherever it moves
        /// meanwhile; MoveTouchUpdated comes each frame while it is down and once as it lifts.
        /// </summary>
        protected override void UnityUpdate()
        {
            base.UnityUpdate();
            bool updated = false;
            for (int i = 0; i < Input.touchCount; i++)
            {
                UnityEngine.Touch touch = Input.GetTouch(i);
                if (MoveTouch == null && touch.phase == TouchPhase.Began && MobileInput.IsInInputZone(touch.position, MobileInputType.Move))
                {
                    MoveTouch = new Touch { fingerId = touch.fingerId, position = touch.position };
                }
                else if (MoveTouch == null || touch.fingerId != MoveTouch.fingerId)
                {
                    continue;
                }
                MoveTouch.position = touch.position;
                updated = true;
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    MoveTouch = null;
                }
            }
            if (updated && MoveTouchUpdated != null)
            {
                MoveTouchUpdated();
            }
        }
    }
}
