// Replacement of the DOTween tweening library (namespace DG.Tweening); no such package is served.
// Own code written from the game's calls: tweens move their values each frame by Time.deltaTime
// (or unscaled time after SetUpdate(true)), sequences drive their nested tweens, and a tween on a
// null or destroyed target does nothing and is dropped, as in DOTween's safe mode.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InQuad, OutQuad, OutQuart, InOutCubic, OutBack }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled;
        internal bool killed;
        internal bool nested;
        internal float elapsed;
        internal TweenCallback onComplete;
        internal TweenCallback onKill;

        internal virtual float Duration => duration;

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : Duration * loops;

        /// <summary>Moves to a position inside one loop (0 to Duration).</summary>
        internal abstract void Goto(float position);

        internal virtual void Rewind() { }

        internal void Complete()
        {
            Goto(Duration);
            onComplete?.Invoke();
            Kill();
        }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete)
            {
                Goto(Duration);
                onComplete?.Invoke();
            }
            killed = true;
            DOTween.active.Remove(this);
            onKill?.Invoke();
        }

        internal void Update(float dt)
        {
            elapsed += dt;
            if (elapsed < delay) return;
            float position = elapsed - delay;
            if (position >= FullDuration)
            {
                Complete();
                return;
            }
            if (Duration > 0 && position >= Duration)
            {
                float previous = position - dt;
                if (Math.Floor(previous / Duration) != Math.Floor(position / Duration))
                {
                    Goto(Duration);
                    Rewind();
                }
                position %= Duration;
            }
            Goto(position);
        }
    }

    public class Tweener : Tween
    {
        private readonly Object target;
        private readonly bool hasTarget;
        private readonly Action begin;
        private readonly Action<float> apply;
        private bool begun;

        internal Tweener(Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            hasTarget = true;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            DOTween.Add(this);
        }

        internal bool TargetGone => hasTarget && !target;

        internal override void Goto(float position)
        {
            if (TargetGone) return;
            if (!begun)
            {
                begun = true;
                begin();
            }
            float fraction = duration <= 0 ? 1 : Mathf.Clamp01(position / duration);
            apply(DOTween.Evaluate(ease, fraction));
        }
    }

    public sealed class Sequence : Tween
    {
        private class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool done;
        }

        private readonly List<Item> items = new List<Item>();
        private float intervalEnd;
        private float lastStart;

        internal Sequence()
        {
            ease = Ease.Linear;
            DOTween.Add(this);
        }

        internal override float Duration
            => Math.Max(intervalEnd, items.Select(i => i.tween == null ? i.at : i.at + i.tween.delay + i.tween.FullDuration).DefaultIfEmpty(0).Max());

        /// <summary>
        /// This stub still lets items be added after the sequence has started playing, unlike
        /// DOTween, which locks a Sequence once it starts.
        /// </summary>
        private Sequence Add(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                tween.nested = true;
                DOTween.active.Remove(tween);
            }
            items.Add(new Item { at = at, tween = tween, callback = callback });
            lastStart = at;
            return this;
        }

        public Sequence Append(Tween t) => Add(Duration, t, null);
        public Sequence Join(Tween t) => Add(lastStart, t, null);
        public Sequence Insert(float atPosition, Tween t) => Add(atPosition, t, null);
        public Sequence AppendCallback(TweenCallback callback) => Add(Duration, null, callback);

        public Sequence AppendInterval(float interval)
        {
            lastStart = Duration;
            intervalEnd = lastStart + interval;
            return this;
        }

        /// <summary>
        /// The sequence's own ease is never used here, so SetEase on a Sequence has no effect in
        /// this stub, unlike DOTween, which eases the whole sequence timeline.
        /// </summary>
        internal override void Goto(float position)
        {
            foreach (var item in items.ToList())
            {
                if (item.done || killed) continue;
                if (item.callback != null)
                {
                    if (position >= item.at)
                    {
                        item.done = true;
                        item.callback();
                    }
                    continue;
                }
                var local = position - item.at - item.tween.delay;
                if (local < 0 || item.tween.killed) continue;
                if (local >= item.tween.FullDuration)
                {
                    item.done = true;
                    item.tween.Goto(item.tween.Duration);
                    item.tween.onComplete?.Invoke();
                }
                else
                {
                    item.tween.Goto(item.tween.Duration > 0 ? local % item.tween.Duration : 0);
                }
            }
        }

        internal override void Rewind()
        {
            foreach (var item in items)
            {
                item.done = false;
                item.tween?.Rewind();
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();
        private static DOTweenComponent updater;

        public static Sequence Sequence() => new Sequence();

        internal static void Add(Tween tween)
        {
            active.Add(tween);
            if (!updater)
            {
                int assets = Engine.assetDepth;
                Engine.assetDepth = 0;
                var go = new GameObject("[DOTween]");
                Engine.assetDepth = assets;
                Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<DOTweenComponent>();
            }
        }

        internal static void Update()
        {
            foreach (var tween in active.ToList())
            {
                if (tween.killed || tween.nested) continue;
                if (tween is Tweener t && t.TargetGone)
                {
                    tween.killed = true;
                    active.Remove(tween);
                    continue;
                }
                tween.Update(tween.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
            }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.OutQuart: return 1 - (float)Math.Pow(1 - t, 4);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 3) / 2;
                case Ease.OutBack:
                    const float c1 = 1.70158f, c3 = c1 + 1;
                    return 1 + c3 * (float)Math.Pow(t - 1, 3) + c1 * (float)Math.Pow(t - 1, 2);
                default: return t * (2 - t);
            }
        }
    }

    /// <summary>The hidden updater, a MonoBehaviour under DontDestroyOnLoad driven by the engine's loop.</summary>
    internal class DOTweenComponent : MonoBehaviour
    {
        private void Update() => DOTween.Update();
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        /// <summary>
        /// Only a loop count is taken, and every loop restarts from the start value as with
        /// DOTween's default LoopType.Restart; this stub has no overload that takes a LoopType.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
    }
}
