// Stands in for DOTween's tween types (DG.Tweening): Tween, Tweener, Sequence, TweenCallback,
// Ease and LoopType. Root tweens are advanced by DOTween's tick on the Unity stand-in's frame
// loop; a Sequence drives the tweens inserted into it.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Holds only seven of DOTween's eases, while DOTween's own Ease enum has many more and begins
    /// with Unset, so these numeric values do not match DOTween's.
    /// </summary>
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
        InQuart,
        OutCubic,
        OutBack
    }

    /// <summary>
    /// Lacks DOTween's third loop type, Incremental, so only Restart and Yoyo loops exist in this
    /// stub.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public abstract class Tween
    {
        public float timeScale = 1f;

        internal float duration;
        internal float elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true;
        internal bool playing = true;
        internal bool active = true;
        internal bool started;
        internal bool completed;
        internal bool fresh = true;
        internal object target;
        internal Sequence owner;
        internal TweenCallback onStart;
        internal TweenCallback onUpdate;
        internal TweenCallback onStepComplete;
        internal TweenCallback onComplete;
        internal TweenCallback onKill;

        protected Tween()
        {
            DOTween.Add(this);
        }

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        // One frame of a root tween.
        internal void Update(float deltaTime)
        {
            if (!playing || completed)
            {
                return;
            }
            float from = elapsed;
            elapsed = Math.Min(elapsed + deltaTime * timeScale, FullDuration);
            Render(from, elapsed, true);
            if (!active)
            {
                return;
            }
            int steps = duration > 0 ? (int)(elapsed / duration) - (int)(from / duration) : (elapsed >= FullDuration ? 1 : 0);
            for (int i = 0; i < steps && onStepComplete != null; i++)
            {
                onStepComplete();
            }
            if (onUpdate != null)
            {
                onUpdate();
            }
            if (elapsed >= FullDuration && active)
            {
                Finish();
            }
        }

        // Shows the tween at position 'to' (0..FullDuration), coming from 'from'.
        internal void Render(float from, float to, bool fire)
        {
            if (!started)
            {
                started = true;
                Startup();
                if (onStart != null)
                {
                    onStart();
                }
            }
            Goto(from, to, fire);
        }

        // A tween inside a sequence, shown at its own position e.
        internal void RenderNested(float e, bool fire)
        {
            float from = elapsed;
            elapsed = e;
            Render(from, e, fire);
            bool done = e >= FullDuration;
            if (done && !completed)
            {
                completed = true;
                if (fire && onComplete != null)
                {
                    onComplete();
                }
            }
            completed = done;
        }

        internal void Finish()
        {
            completed = true;
            if (onComplete != null)
            {
                onComplete();
            }
            if (autoKill)
            {
                DoKill();
            }
        }

        internal void DoKill()
        {
            if (!active)
            {
                return;
            }
            active = false;
            playing = false;
            var sequence = this as Sequence;
            if (sequence != null)
            {
                sequence.KillNested();
            }
            if (onKill != null)
            {
                onKill();
            }
        }

        // Position inside the current loop (yoyo loops run backwards); a loop's end belongs to it.
        internal float LoopTime(float e)
        {
            if (duration <= 0)
            {
                return 0f;
            }
            int loop = (int)(e / duration);
            float p = e - loop * duration;
            if (loop > 0 && p <= 0)
            {
                loop--;
                p = duration;
            }
            return loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - p : p;
        }

        /// <summary>
        /// Takes no overshoot, amplitude or period, so OutBack always uses 1.70158; in DOTween that
        /// is only the default overshoot, and SetEase can change it.
        /// </summary>
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return t * (2f - t);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.InQuart:
                    return t * t * t * t;
                case Ease.OutCubic:
                    t -= 1f;
                    return t * t * t + 1f;
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * (2.70158f * t + 1.70158f) + 1f;
                default:
                    return t;
            }
        }

        protected virtual void Startup()
        {
        }

        internal abstract void Goto(float from, float to, bool fire);
    }

    public class Tweener : Tween
    {
        private readonly Action startup;
        private readonly Action<float> apply;

        internal Tweener(float duration, Action startup, Action<float> apply)
        {
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        protected override void Startup()
        {
            if (startup != null)
            {
                startup();
            }
        }

        internal override void Goto(float from, float to, bool fire)
        {
            apply(duration > 0 ? Evaluate(ease, LoopTime(to) / duration) : 1f);
        }
    }

    public sealed class Sequence : Tween
    {
        // Tweens and callbacks in order of their start, as DOTween runs them.
        private readonly List<Item> items = new List<Item>();
        private float lastTime = -1f;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        private struct Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
        }

        internal void Add(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                tween.owner = this;
                tween.playing = false;
            }
            int i = items.FindLastIndex(item => item.at <= at) + 1;
            items.Insert(i, new Item { at = at, tween = tween, callback = callback });
            duration = Math.Max(duration, at + (tween != null ? tween.FullDuration : 0f));
        }

        internal void AddInterval(float interval)
        {
            duration += interval;
        }

        internal override void Goto(float from, float to, bool fire)
        {
            // Callbacks fire once as the time passes them: those of loops finished within this
            // step first, then those of the current loop in order with the tweens.
            bool sweep = fire && to >= from;
            bool inclusive = fresh;
            float low = -1f, high = 0f;
            if (sweep)
            {
                fresh = false;
                int a = duration > 0 ? LoopOf(from) : 0, b = duration > 0 ? LoopOf(to) : 0;
                for (int l = a; l < b && active; l++)
                {
                    Fire(l == a ? from - l * duration : 0f, duration, l > a || inclusive);
                }
                low = a == b ? from - b * duration : 0f;
                high = to - b * duration;
                inclusive = a < b || inclusive;
            }
            float t = duration > 0 ? duration * Evaluate(ease, LoopTime(to) / duration) : 0f;
            float prev = lastTime;
            lastTime = t;
            foreach (Item item in items.ToArray())
            {
                if (!active)
                {
                    return;
                }
                if (item.callback != null)
                {
                    if (sweep && InRange(item.at, low, high, inclusive))
                    {
                        item.callback();
                    }
                    continue;
                }
                Tween tween = item.tween;
                float local = t - item.at;
                if (local < 0)
                {
                    if (tween.started && prev - item.at >= 0)
                    {
                        tween.RenderNested(0f, false);
                    }
                    continue;
                }
                if (prev - item.at >= tween.FullDuration && local >= tween.FullDuration)
                {
                    continue;
                }
                tween.RenderNested(Math.Min(local, tween.FullDuration), fire);
            }
        }

        private void Fire(float low, float high, bool inclusive)
        {
            foreach (Item item in items.ToArray())
            {
                if (active && item.callback != null && InRange(item.at, low, high, inclusive))
                {
                    item.callback();
                }
            }
        }

        private static bool InRange(float at, float low, float high, bool inclusive)
        {
            return (at > low || (inclusive && at >= low)) && at <= high;
        }

        private int LoopOf(float e)
        {
            int l = (int)(e / duration);
            return l > 0 && e - l * duration <= 0 ? l - 1 : l;
        }

        internal void KillNested()
        {
            foreach (Item item in items)
            {
                if (item.tween != null)
                {
                    item.tween.active = false;
                }
            }
        }
    }
}
