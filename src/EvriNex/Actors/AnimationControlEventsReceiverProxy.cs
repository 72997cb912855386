/*
 * Wraps a callback as a receiver registered with the animation control events controller
 * singleton. The constructor stores the id and event type, attaches the callback, then subscribes.
 * ProcessEvent raises EventReceived with the stored event type.
 */
using SolleTo.Unity.AnimationControlEvents;

namespace EvriNex.Actors
{
    public class AnimationControlEventsReceiverProxy : IAnimationControlEventsReceiver
    {
        public string Id { get; private set; }
        public AnimationControlEvent EventType { get; private set; }

        /// <summary>
        /// Starts with an empty handler, so raising it never meets null.
        /// </summary>
        public event System.Action<AnimationControlEvent> EventReceived = _ => { };

        private AnimationControlEventsController _controller;

        public AnimationControlEventsReceiverProxy(string id, AnimationControlEvent eventType, System.Action<AnimationControlEvent> callback)
        {
            Id = id;
            EventType = eventType;

            // Attached before subscribing, so the callback is in place once the proxy is
            // registered.
            EventReceived += callback;

            Subscribe();
        }

        public void ProcessEvent()
        {
            EventReceived(EventType);
        }

        public void Subscribe()
        {
            if (SingletonManager.TryGet(out _controller))
            {
                _controller.Subscribe(this);
            }
            else
            {
                Log.Error("Can't find AnimationControlEventsController");
            }
        }

        public void Unsubscribe()
        {
            // Fetches the controller anew; if none is found, only an error is logged.
            if (SingletonManager.TryGet(out _controller))
            {
                _controller.Unsubscribe(this);
            }
            else
            {
                Log.Error("Can't find AnimationControlEventsController");
            }
        }
    }
}
