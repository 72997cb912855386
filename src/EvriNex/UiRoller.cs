/*
 * Rotates a transform about its z axis by a negative angle of 360 degrees per second, scaled by
 * frame time, using the Update event of the shared UnityEvent. The roller runs from construction
 * until Dispose.
 */
using SolleTo.Infrastructure;
using UnityEngine;

namespace EvriNex
{
    /// <summary>
    /// Spins a widget (a loading roller) every frame until disposed.
    /// </summary>
    public class UiRoller
    {
        private const float DegreesPerSecond = 360f;

        private readonly Transform target_;
        private readonly UnityEvent unityEvent_;

        public UiRoller(Transform target)
        {
            target_ = target;
            SingletonManager.Get(out unityEvent_);
            unityEvent_.Subscribe(UnityEventType.Update, Roll);
        }

        public void Dispose()
        {
            unityEvent_.Unsubscribe(UnityEventType.Update, Roll);
        }

        private void Roll()
        {
            // A destroyed target is skipped, so the roller does nothing while it is still
            // subscribed.
            if (target_ != null)
            {
                target_.Rotate(0f, 0f, -DegreesPerSecond * Time.deltaTime);
            }
        }
    }
}
