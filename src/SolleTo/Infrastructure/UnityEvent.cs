using System;
using System.Collections.Generic;

namespace SolleTo.Infrastructure
{
    /// <summary>
    /// Hands the engine's frame and application messages to plain objects: a handler subscribed
    /// for a UnityEventType runs each time that message comes, in the order of subscription. The
    /// state's UnityEvent ends with the state; PermanentUnityEvent lives on.
    /// </summary>
    public partial class UnityEvent : Singleton
    {
        private class Handler
        {
            public Action action;
            public bool once;
            public bool removed;
        }

        private readonly Dictionary<UnityEventType, List<Handler>> handlers_ = new Dictionary<UnityEventType, List<Handler>>();

        public bool HasFocus { get; private set; }

        public bool Paused { get; private set; }

        public UnityEvent()
        {
            HasFocus = true;
            CreateDriver();
        }

        /// <summary>
        /// With once, the handler is dropped after its first run.
        /// </summary>
        public void Subscribe(UnityEventType type, Action handler, bool once = false)
        {
            List<Handler> list;
            if (!handlers_.TryGetValue(type, out list))
            {
                list = new List<Handler>();
                handlers_.Add(type, list);
            }
            list.Add(new Handler { action = handler, once = once });
        }

        /// <summary>
        /// Drops the last subscription of the handler for the type, if there is one.
        /// </summary>
        public void Unsubscribe(UnityEventType type, Action handler)
        {
            List<Handler> list;
            if (!handlers_.TryGetValue(type, out list))
            {
                return;
            }
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i].action == handler)
                {
                    list[i].removed = true;
                    list.RemoveAt(i);
                    return;
                }
            }
        }

        public override void Dispose()
        {
            foreach (List<Handler> list in handlers_.Values)
            {
                foreach (Handler handler in list)
                {
                    handler.removed = true;
                }
            }
            handlers_.Clear();
            DestroyDriver();
        }

        /// <summary>
        /// Runs the handlers of the message: those subscribed when it came, less any unsubscribed
        /// meanwhile. A handler that throws is logged and the others still run.
        /// </summary>
        protected void Raise(UnityEventType type, bool state)
        {
            if (type == UnityEventType.ApplicationFocus)
            {
                HasFocus = state;
            }
            else if (type == UnityEventType.ApplicationPause)
            {
                Paused = state;
            }
            List<Handler> list;
            if (!handlers_.TryGetValue(type, out list) || list.Count == 0)
            {
                return;
            }
            foreach (Handler handler in list.ToArray())
            {
                if (handler.removed)
                {
                    continue;
                }
                if (handler.once)
                {
                    handler.removed = true;
                    list.Remove(handler);
                }
                try
                {
                    Invoke(type, handler.action);
                }
                catch (Exception e)
                {
                    Log.Exception(e);
                }
            }
        }

        protected virtual void Invoke(UnityEventType type, Action action)
        {
            action();
        }
    }
}
