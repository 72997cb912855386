// Stands in for DOTween's extension methods (DG.Tweening): TweenExtensions (control),
// TweenSettingsExtensions (settings, callbacks, sequence building) and ShortcutExtensions
// (DO* shortcuts on transforms and materials). As in DOTween, a null tween is ignored.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active)
            {
                return;
            }
            if (complete)
            {
                t.Complete();
            }
            t.DoKill();
        }

        public static void Complete(this Tween t)
        {
            if (t == null || !t.active || t.completed || t.loops < 0)
            {
                return;
            }
            float from = t.elapsed;
            t.elapsed = t.FullDuration;
            t.Render(from, t.elapsed, false);
            t.Finish();
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null)
            {
                t.playing = false;
            }
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active)
            {
                t.playing = true;
            }
            return t;
        }

        /// <summary>
        /// includeDelay is ignored in this stub. In DOTween it decides whether the restart includes
        /// the tween's delay.
        /// </summary>
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active)
            {
                return;
            }
            Goto(t, 0f, true);
        }

        public static void Rewind(this Tween t)
        {
            if (t == null || !t.active)
            {
                return;
            }
            if (t.started)
            {
                Goto(t, 0f, false);
            }
            t.playing = false;
        }

        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (t == null || !t.active)
            {
                return;
            }
            float from = t.elapsed;
            t.elapsed = System.Math.Min(System.Math.Max(to, 0f), t.FullDuration);
            t.completed = false;
            t.Render(from, t.elapsed, false);
            t.fresh = t.elapsed <= 0;
            t.playing = andPlay;
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null)
            {
                t.ease = ease;
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            return SetLoops(t, loops, LoopType.Restart);
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null)
            {
                t.loops = loops;
                t.loopType = loopType;
            }
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (t != null)
            {
                t.target = target;
            }
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (t != null)
            {
                t.autoKill = autoKillOnCompletion;
            }
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onStart = action;
            }
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onUpdate = action;
            }
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onStepComplete = action;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onComplete = action;
            }
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onKill = action;
            }
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(s.duration, t, null);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.Add(s.duration, null, callback);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.AddInterval(interval);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Add(atPosition, t, null);
            return s;
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            s.Add(atPosition, null, callback);
            return s;
        }
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOLocalMove(target, true, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOLocalMove(target, false, endValue, duration, snapping);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = default(Vector3);
            return new Tweener(duration, () => start = target.rotation.eulerAngles,
                t => target.rotation = Quaternion.Euler(DOTween.LerpAngles(start, endValue, t)))
                .SetTarget(target);
        }

        public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
        {
            Color start = default(Color);
            return new Tweener(duration, () => start = target.GetColor(property),
                t => target.SetColor(property, DOTween.Lerp(start, endValue, t)))
                .SetTarget(target);
        }

        public static Tweener DOOffset(this Material target, Vector2 endValue, float duration)
        {
            Vector2 start = default(Vector2);
            return new Tweener(duration, () => start = target.mainTextureOffset,
                t => target.mainTextureOffset = new Vector2(start.x + (endValue.x - start.x) * t, start.y + (endValue.y - start.y) * t))
                .SetTarget(target);
        }

        private static Tweener DOLocalMove(Transform target, bool x, float endValue, float duration, bool snapping)
        {
            float start = 0f;
            return new Tweener(duration, () => start = x ? target.localPosition.x : target.localPosition.y, t =>
            {
                Vector3 p = target.localPosition;
                float v = start + (endValue - start) * t;
                v = snapping ? (float)System.Math.Round(v) : v;
                target.localPosition = x ? new Vector3(v, p.y, p.z) : new Vector3(p.x, v, p.z);
            })
                .SetTarget(target);
        }
    }
}
