/*
 * Provides the GameObjects that pass Unity frame messages on to UnityEvent. One static driver runs
 * queued one-shot actions; it is created on the first OnNextUpdate call and survives scene loads.
 * Each UnityEvent instance can also create and destroy its own driver, whose messages go to Raise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SolleTo.Infrastructure
{
    public partial class UnityEvent
    {
        private static readonly List<Action> nextUpdate_ = new List<Action>();
        private static UnityEventComponent nextUpdateDriver_;

        private GameObject gameObject_;

        /// <summary>
        /// Runs the action once, at the next frame's Update, whatever state the game is in then.
        /// </summary>
        public static void OnNextUpdate(Action action)
        {
            // The lock protects the list from adds made at the same time and from the
            // copy-and-clear in RunNextUpdate.
            lock (nextUpdate_)
            {
                nextUpdate_.Add(action);
            }
            if (nextUpdateDriver_ == null)
            {
                GameObject gameObject = new GameObject("UnityEvent.OnNextUpdate");
                Object.DontDestroyOnLoad(gameObject);
                nextUpdateDriver_ = gameObject.AddComponent<UnityEventComponent>();
                nextUpdateDriver_.NullEvent += RunNextUpdate;
            }
        }

        private static void RunNextUpdate(UnityEventType type)
        {
            Action[] actions;
            lock (nextUpdate_)
            {
                // The list is copied and cleared inside the lock, and the actions run outside it.
                // An action that calls OnNextUpdate therefore goes into the next frame's batch,
                // not the current one.
                actions = nextUpdate_.ToArray();
                nextUpdate_.Clear();
            }
            foreach (Action action in actions)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    // A failing action is logged, and the remaining actions still run.
                    Log.Exception(e);
                }
            }
        }

        private void CreateDriver()
        {
            gameObject_ = new GameObject(GetType().Name);
            Object.DontDestroyOnLoad(gameObject_);
            gameObject_.AddComponent<UnityEventComponent>().MessageReceived += Raise;
        }

        private void DestroyDriver()
        {
            if (gameObject_ != null)
            {
                Object.Destroy(gameObject_);
                gameObject_ = null;
            }
        }
    }
}
