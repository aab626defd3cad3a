// Stand-in for DOTween (DG.Tweening): tweens and sequences that move their values over the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal bool active = true, started, completed, isIndependentUpdate;
        internal Sequence owner;
        internal UnityEngine.Object target;
        internal TweenCallback onStart, onPlay, onComplete, onStepComplete;

        internal Tween() { TweenRunner.Add(this); }

        internal bool TargetGone => !ReferenceEquals(target, null) && target == null;

        // Moves the tween to `time` seconds from its start (forward only); finishes it at the end.
        internal void Goto(float time)
        {
            if (!active || completed) return;
            if (!started)
            {
                started = true;
                Startup();
                Call(onStart);
                Call(onPlay);
            }
            elapsed = Math.Min(time, duration);
            Render();
            if (elapsed >= duration) Finish();
        }

        internal abstract void Startup();
        internal abstract void Render();

        void Finish()
        {
            completed = true;
            Call(onStepComplete);
            Call(onComplete);
            if (owner == null) Deactivate();
        }

        internal virtual void Deactivate()
        {
            active = false;
            TweenRunner.Remove(this);
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception ex) { Debug.LogError(ex); }
        }
    }

    public class Tweener : Tween
    {
        readonly Action startup;
        readonly Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        internal override void Startup() => startup?.Invoke();

        // Default ease: OutQuad, as DOTween's.
        internal override void Render()
        {
            float p = duration <= 0 ? 1f : elapsed / duration;
            // The curve is fixed here: unlike DOTween, where SetEase picks each tween's curve,
            // this Tweener has no ease of its own, so every tween at p = 0.5 renders 0.75 of its
            // change.
            apply(p * (2f - p));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
        float lastStart;

        internal void Insert(float at, Tween t)
        {
            if (t == null) return;
            TweenRunner.Remove(t);
            t.owner = this;
            items.Add(new KeyValuePair<float, Tween>(at, t));
            lastStart = at;
            duration = Math.Max(duration, at + t.duration);
        }

        internal void Interval(float interval)
        {
            lastStart = duration;
            duration += interval;
        }

        internal float LastStart => lastStart;

        internal override void Startup() { }

        internal override void Render()
        {
            foreach (var item in items)
            {
                var t = item.Value;
                if (!t.active || t.completed || elapsed < item.Key) continue;
                if (t.TargetGone) { t.completed = true; continue; }
                try { t.Goto(elapsed - item.Key); }
                catch (Exception ex) { t.completed = true; Debug.LogWarning(ex); }
            }
        }

        internal override void Deactivate()
        {
            base.Deactivate();
            foreach (var item in items) item.Value.active = false;
        }
    }

    // The hidden runner that updates every live tween each frame.
    internal sealed class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (instance == null)
            {
                Clear();
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenRunner>();
            }
            tweens.Add(t);
        }

        internal static void Remove(Tween t) => tweens.Remove(t);

        static void Clear()
        {
            foreach (var t in tweens) t.active = false;
            tweens.Clear();
        }

        void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.owner != null) continue;
                if (t.TargetGone) { t.Deactivate(); continue; }
                try { t.Goto(t.elapsed + (t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime)); }
                catch (Exception ex) { t.Deactivate(); Debug.LogWarning(ex); }
            }
        }

        void OnDestroy()
        {
            if (!ReferenceEquals(instance, this)) return;
            Clear();
            instance = null;
        }
    }
}
