/*
 * Relays Unity Update ticks as a plain Updated event: the constructor subscribes to the UnityEvent
 * singleton, and each tick raises Updated.
 */
using System;
using SolleTo.Infrastructure;
using Extensions;

namespace SolleTo.Infrastructure
{
    public class Updater : IUpdate, IDisposable
    {
        public event Action Updated;
        private UnityEvent unityEvent;

        public Updater()
        {
            SingletonManager.Get<UnityEvent>(out this.unityEvent);
            this.unityEvent.Subscribe(UnityEventType.Update, Update);
        }

        private void Update()
        {
            this.Updated.SafeInvoke();
        } 
        
        /// <summary>
        /// Removes the constructor's subscription so that ticks no longer reach Updated.
        /// </summary>
        public void Dispose()
        {
            this.unityEvent.Unsubscribe(UnityEventType.Update, Update);
        }
    }
}
