// Stand-in for Unity's invoke and coroutine scheduling (MonoBehaviour.Invoke*, StartCoroutine), run by the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandIn
{
    /// <summary>
    /// Runs timed invokes and coroutines from static lists that the player loop drives: RunInvokes
    /// fires due invokes, and Resume(false) then Resume(true) advance coroutines for the frame and
    /// for its end.
    /// </summary>
    internal static class Scheduler
    {
        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float time, repeat;
        }

        static readonly List<Invocation> _invokes = new List<Invocation>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();

        public static void Clear()
        {
            _invokes.Clear();
            _coroutines.Clear();
        }

        public static void Invoke(MonoBehaviour owner, string method, float time, float repeat) =>
            _invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time, repeat = repeat });

        public static void CancelInvoke(MonoBehaviour owner, string method) =>
            _invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));

        public static bool IsInvoking(MonoBehaviour owner, string method) =>
            _invokes.Exists(i => i.owner == owner && (method == null || i.method == method));

        public static void RunInvokes()
        {
            foreach (Invocation i in _invokes.ToArray())
            {
                if (i.time > Time.time || !_invokes.Contains(i)) continue;
                if (i.owner == null) { _invokes.Remove(i); continue; }
                if (i.repeat > 0f) i.time += i.repeat;
                else _invokes.Remove(i);
                World.Call(i.owner, i.method);
            }
        }

        public static void Forget(MonoBehaviour owner)
        {
            _invokes.RemoveAll(i => i.owner == owner);
            StopAll(owner);
        }

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy || owner.gameObject._asset)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { _owner = owner, _routine = routine, _method = method };
            c._stack.Push(routine);
            _coroutines.Add(c);
            Step(c);
            return c;
        }

        public static void Stop(MonoBehaviour owner, object what)
        {
            foreach (Coroutine c in _coroutines.ToArray())
                if (c._owner == owner && (c == what || c._routine == what || (what is string s && c._method == s))) End(c);
        }

        public static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in _coroutines.ToArray())
                if (c._owner == owner) End(c);
        }

        static void End(Coroutine c)
        {
            c._done = true;
            _coroutines.Remove(c);
        }

        static void Step(Coroutine c)
        {
            c._frame = Time.frameCount;
            c._wait = null;
            while (!c._done)
            {
                IEnumerator top = c._stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    End(c);
                    return;
                }
                if (!moved)
                {
                    c._stack.Pop();
                    if (c._stack.Count == 0) End(c);
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c._stack.Push(nested);
                    continue;
                }
                c._wait = y;
                if (y is WaitForSeconds w) c._until = Time.time + w._seconds;
                return;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c._wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (c._frame == Time.frameCount) return false;
            switch (w)
            {
                case WaitForSeconds _: return Time.time >= c._until;
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other._done;
                // Any other yielded value resumes on the next frame here, whereas Unity holds a
                // WaitForFixedUpdate until after the next physics step.
                default: return true;
            }
        }

        public static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c._done) continue;
                if (c._owner == null) { End(c); continue; }
                if (Ready(c, endOfFrame)) Step(c);
            }
        }
    }
}
