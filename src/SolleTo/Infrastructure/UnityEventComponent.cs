using System;
using UnityEngine;

namespace SolleTo.Infrastructure
{
    /// <summary>
    /// The engine side of UnityEvent: a behaviour that passes on the engine's messages.
    /// NullEvent comes once a frame, at Update.
    /// </summary>
    public class UnityEventComponent : MonoBehaviour
    {
        public event Action<UnityEventType> NullEvent;

        /// <summary>
        /// Every message, with the new focus or pause state where the message has one.
        /// </summary>
        internal event Action<UnityEventType, bool> MessageReceived;

        private void Update()
        {
            Pass(UnityEventType.Update, false);
            if (NullEvent != null)
            {
                NullEvent(UnityEventType.Update);
            }
        }

        private void LateUpdate()
        {
            Pass(UnityEventType.LateUpdate, false);
        }

        private void FixedUpdate()
        {
            Pass(UnityEventType.FixedUpdate, false);
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            Pass(UnityEventType.ApplicationFocus, hasFocus);
        }

        private void OnApplicationPause(bool paused)
        {
            Pass(UnityEventType.ApplicationPause, paused);
        }

        private void OnApplicationQuit()
        {
            Pass(UnityEventType.ApplicationQuit, false);
        }

        private void Pass(UnityEventType type, bool state)
        {
            if (MessageReceived != null)
            {
                MessageReceived(type, state);
            }
        }
    }
}
