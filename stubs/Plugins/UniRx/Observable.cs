// Stand-in for UniRx: frame-loop observables (EveryUpdate, Interval), the operators src chains, Subscribe and AddTo.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<long> EveryUpdate() => new Source<long>(o => FrameRunner.Start(o, 0));

        public static IObservable<long> Interval(TimeSpan period) => new Source<long>(o => FrameRunner.Start(o, (float)period.TotalSeconds));

        /// <summary>
        /// A throwing predicate or selector is not turned into OnError here as it is in UniRx; the
        /// exception rises to FrameRunner.Update, which logs it and ends that stream.
        /// </summary>
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
            => new Source<T>(o => source.Subscribe(new Sink<T>(x => { if (predicate(x)) o.OnNext(x); })));

        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector)
            => new Source<TR>(o => source.Subscribe(new Sink<T>(x => o.OnNext(selector(x)))));

        public static IObservable<T> SkipWhile<T>(this IObservable<T> source, Func<T, bool> predicate)
            => new Source<T>(o =>
            {
                bool open = false;
                return source.Subscribe(new Sink<T>(x =>
                {
                    if (!open && predicate(x)) return;
                    open = true;
                    o.OnNext(x);
                }));
            });

        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source) => source.DistinctUntilChanged(x => x);

        public static IObservable<T> DistinctUntilChanged<T, TKey>(this IObservable<T> source, Func<T, TKey> keySelector)
            => new Source<T>(o =>
            {
                bool has = false;
                TKey last = default;
                return source.Subscribe(new Sink<T>(x =>
                {
                    var key = keySelector(x);
                    if (has && EqualityComparer<TKey>.Default.Equals(last, key)) return;
                    has = true;
                    last = key;
                    o.OnNext(x);
                }));
            });

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => source.Subscribe(new Sink<T>(onNext));

        sealed class Source<T> : IObservable<T>
        {
            readonly Func<IObserver<T>, IDisposable> subscribe;
            public Source(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
            public IDisposable Subscribe(IObserver<T> observer) => subscribe(observer);
        }

        sealed class Sink<T> : IObserver<T>
        {
            readonly Action<T> onNext;
            public Sink(Action<T> onNext) { this.onNext = onNext; }
            public void OnNext(T value) => onNext(value);
            /// <summary>
            /// An error reaching this sink is only logged, while UniRx's Subscribe with only an
            /// onNext handler rethrows it.
            /// </summary>
            public void OnError(Exception error) => Debug.LogError(error);
            public void OnCompleted() { }
        }
    }

    public static class DisposableExtensions
    {
        // Disposes the subscription when the component's GameObject is destroyed.
        public static T AddTo<T>(this T disposable, Component gameObjectComponent) where T : IDisposable
        {
            if (gameObjectComponent == null) { disposable.Dispose(); return disposable; }
            // UniRx disposes from the object's OnDestroy, but here the disposal waits until the
            // runner's next Update finds the GameObject destroyed.
            FrameRunner.Bind(disposable, gameObjectComponent.gameObject);
            return disposable;
        }
    }

    public static class UnityUIComponentExtensions
    {
        public static IDisposable SubscribeToText<T>(this IObservable<T> source, Text text)
            => source.Subscribe(x => text.text = x.ToString());
    }

    // The hidden runner: drives every frame-loop stream and ends the ones bound to destroyed objects.
    internal sealed class FrameRunner : MonoBehaviour
    {
        sealed class Stream : IDisposable
        {
            public IObserver<long> observer;
            public float period, time;
            public long count;
            public bool disposed;
            public void Dispose() { disposed = true; }
        }

        static FrameRunner instance;
        static readonly List<Stream> streams = new List<Stream>();
        static readonly List<KeyValuePair<IDisposable, GameObject>> bindings = new List<KeyValuePair<IDisposable, GameObject>>();

        internal static IDisposable Start(IObserver<long> observer, float period)
        {
            if (instance == null)
            {
                Clear();
                var go = new GameObject("[UniRx]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<FrameRunner>();
            }
            var s = new Stream { observer = observer, period = period };
            streams.Add(s);
            return s;
        }

        internal static void Bind(IDisposable d, GameObject go) => bindings.Add(new KeyValuePair<IDisposable, GameObject>(d, go));

        static void Clear()
        {
            foreach (var s in streams) s.disposed = true;
            streams.Clear();
            bindings.Clear();
        }

        void Update()
        {
            foreach (var b in bindings.ToArray())
                if (b.Value == null) { b.Key.Dispose(); bindings.Remove(b); }
            streams.RemoveAll(s => s.disposed);
            foreach (var s in streams.ToArray())
            {
                try
                {
                    if (s.period <= 0) { if (!s.disposed) s.observer.OnNext(s.count++); continue; }
                    s.time += Time.deltaTime;
                    while (s.time >= s.period && !s.disposed)
                    {
                        s.time -= s.period;
                        s.observer.OnNext(s.count++);
                    }
                }
                catch (Exception ex) { s.disposed = true; Debug.LogError(ex); }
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
