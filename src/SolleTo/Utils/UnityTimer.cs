using System;
using SolleTo.Infrastructure;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SolleTo.Utils
{
    /// <summary>
    /// Raises Completeted once delay seconds of game time have passed since Start (again every
    /// delay seconds with repeat). A shared timer ticks on the state's UnityEvent, another on a
    /// behaviour of its own in the scene; either way it ends with the game state.
    /// </summary>
    public class UnityTimer : IDisposable
    {
        public bool repeat;

        public event Action Completeted;

        private readonly float delay_;
        private readonly bool shared_;
        private float startTime_;
        private UnityEvent unityEvent_;
        private UnityEventComponent component_;

        public bool IsRunning
        {
            get { return unityEvent_ != null || component_ != null; }
        }

        public UnityTimer(float delay, bool autoStart = true, bool shared = false)
        {
            delay_ = delay;
            shared_ = shared;
            if (autoStart)
            {
                Start();
            }
        }

        public static UnityTimer New(float delay)
        {
            return new UnityTimer(delay);
        }

        /// <summary>
        /// Starts the count from zero, also when the timer runs already.
        /// </summary>
        public void Start()
        {
            startTime_ = Time.time;
            if (IsRunning)
            {
                return;
            }
            if (shared_ && SingletonManager.TryGet(out unityEvent_))
            {
                unityEvent_.Subscribe(UnityEventType.Update, Tick);
                return;
            }
            component_ = new GameObject("UnityTimer").AddComponent<UnityEventComponent>();
            component_.NullEvent += Tick;
        }

        public void Stop()
        {
            if (unityEvent_ != null)
            {
                unityEvent_.Unsubscribe(UnityEventType.Update, Tick);
                unityEvent_ = null;
            }
            if (component_ != null)
            {
                component_.NullEvent -= Tick;
                Object.Destroy(component_.gameObject);
                component_ = null;
            }
        }

        public void Dispose()
        {
            Stop();
            Completeted = null;
        }

        private void Tick(UnityEventType type)
        {
            Tick();
        }

        private void Tick()
        {
            if (Time.time - startTime_ < delay_)
            {
                return;
            }
            if (repeat)
            {
                startTime_ += delay_;
            }
            else
            {
                Stop();
            }
            if (Completeted != null)
            {
                Completeted();
            }
        }
    }
}
