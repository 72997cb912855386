// Stands in for DOTween's static entry (DG.Tweening.DOTween) and its getter/setter delegates
// (DG.Tweening.Core). The running tweens advance by Time.deltaTime on the Unity stand-in's
// frame loop (UnityStandIn.PlayerLoop.Updated); a tween whose update throws is killed, as in
// DOTween's safe mode.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T value);
}

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> running = new List<Tween>();
        private static bool hooked;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>
        /// This does nothing in this stub. DOTween itself sets how many tweeners and sequences it
        /// can hold.
        /// </summary>
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity)
        {
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(duration, () => start = getter(), t => setter(start + (endValue - start) * t));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int start = 0;
            return new Tweener(duration, () => start = getter(), t => setter((int)Math.Round(start + (endValue - start) * t)));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Vector3 start = default(Vector3);
            return new Tweener(duration, () => start = getter(), t => setter(Lerp(start, endValue, t)));
        }

        public static Tweener To(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration)
        {
            Vector3 start = default(Vector3);
            return new Tweener(duration, () => start = getter().eulerAngles, t => setter(Quaternion.Euler(LerpAngles(start, endValue, t))));
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            Color start = default(Color);
            return new Tweener(duration, () => start = getter(), t => setter(Lerp(start, endValue, t)));
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return new Tweener(duration, null, t => setter(startValue + (endValue - startValue) * t));
        }

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(duration, () => start = getter().a, t =>
            {
                Color c = getter();
                setter(new Color(c.r, c.g, c.b, start + (endValue - start) * t));
            });
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        internal static Color Lerp(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        // Euler angles by the shortest way round each axis.
        internal static Vector3 LerpAngles(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + Turn(a.x, b.x) * t, a.y + Turn(a.y, b.y) * t, a.z + Turn(a.z, b.z) * t);
        }

        private static float Turn(float from, float to)
        {
            float d = (to - from) % 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }

        public static int Kill(object target, bool complete = false)
        {
            int killed = 0;
            foreach (Tween tween in running.ToArray())
            {
                if (tween.active && tween.owner == null && Equals(tween.target, target))
                {
                    TweenExtensions.Kill(tween, complete);
                    killed++;
                }
            }
            return killed;
        }

        internal static void Add(Tween tween)
        {
            if (!hooked)
            {
                hooked = true;
                UnityStandIn.PlayerLoop.Updated += Tick;
            }
            running.Add(tween);
        }

        private static void Tick()
        {
            float deltaTime = Time.deltaTime;
            foreach (Tween tween in running.ToArray())
            {
                if (!tween.active || tween.owner != null)
                {
                    continue;
                }
                try
                {
                    tween.Update(deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween: a tween failed and was killed: " + e.Message);
                    tween.DoKill();
                }
            }
            running.RemoveAll(tween => !tween.active || tween.owner != null);
        }
    }
}
