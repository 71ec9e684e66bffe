// Stand-in for UniRx (the reactive extensions for Unity): its own IObservable/IObserver, Unit,
// Subscribe and the operators the game calls. Time-based sources run on the engine's frames and
// scaled game time (Host.OnFrame); coroutines on a host object. Disposing a subscription stops it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace UniRx
{
    public interface IObserver<in T>
    {
        void OnNext(T value);
        void OnError(Exception error);
        void OnCompleted();
    }

    public interface IObservable<out T>
    {
        IDisposable Subscribe(IObserver<T> observer);
    }

    public struct Unit
    {
        public static readonly Unit Default = default;
        public override string ToString() => "()";
    }

    internal sealed class Observer<T> : IObserver<T>
    {
        private readonly Action<T> m_OnNext;
        private readonly Action<Exception> m_OnError;
        private readonly Action m_OnCompleted;

        internal Observer(Action<T> onNext, Action<Exception> onError = null, Action onCompleted = null)
        {
            m_OnNext = onNext;
            m_OnError = onError ?? (e => ExceptionDispatchInfo.Capture(e).Throw());
            m_OnCompleted = onCompleted;
        }

        public void OnNext(T value) => m_OnNext?.Invoke(value);
        public void OnError(Exception error) => m_OnError(error);
        public void OnCompleted() => m_OnCompleted?.Invoke();
    }

    internal sealed class ActionDisposable : IDisposable
    {
        private Action m_Dispose;

        internal ActionDisposable(Action dispose) => m_Dispose = dispose;

        public void Dispose()
        {
            var dispose = m_Dispose;
            m_Dispose = null;
            dispose?.Invoke();
        }
    }

    // Passes values on until disposed or finished; then drops its upstream subscription.
    internal sealed class Sink<T> : IObserver<T>, IDisposable
    {
        private IObserver<T> m_Target;
        private IDisposable m_Upstream;

        internal Sink(IObserver<T> target) => m_Target = target;

        internal void Attach(IDisposable upstream)
        {
            if (m_Target == null) upstream?.Dispose();
            else m_Upstream = upstream;
        }

        public void OnNext(T value) => m_Target?.OnNext(value);

        public void OnError(Exception error)
        {
            var target = m_Target;
            Dispose();
            target?.OnError(error);
        }

        public void OnCompleted()
        {
            var target = m_Target;
            Dispose();
            target?.OnCompleted();
        }

        public void Dispose()
        {
            m_Target = null;
            var upstream = m_Upstream;
            m_Upstream = null;
            upstream?.Dispose();
        }
    }

    internal sealed class AnonymousObservable<T> : IObservable<T>
    {
        private readonly Func<IObserver<T>, IDisposable> m_Subscribe;

        internal AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) => m_Subscribe = subscribe;

        public IDisposable Subscribe(IObserver<T> observer)
        {
            var sink = new Sink<T>(observer);
            sink.Attach(m_Subscribe(sink));
            return sink;
        }
    }

    internal static class FrameLoop
    {
        private static readonly List<Action> s_Ticks = new List<Action>();
        private static MonoBehaviour s_CoroutineHost;

        static FrameLoop()
        {
            Host.OnFrame += () =>
            {
                foreach (var run in s_Ticks.ToArray()) Host.Call(run);
            };
            Host.OnReset += () =>
            {
                s_Ticks.Clear();
                s_CoroutineHost = null;
            };
        }

        // tick(Time.deltaTime) on each engine frame after this one.
        internal static IDisposable Every(Action<float> tick)
        {
            var start = Time.frameCount;
            var live = true;
            Action run = () =>
            {
                if (live && Time.frameCount > start) tick(Time.deltaTime);
            };
            s_Ticks.Add(run);
            return new ActionDisposable(() =>
            {
                live = false;
                s_Ticks.Remove(run);
            });
        }

        // tick() once for every period of game time (every frame if the period is zero).
        internal static IDisposable Periodic(TimeSpan period, Action tick)
        {
            var seconds = (float)period.TotalSeconds;
            var elapsed = 0f;
            return Every(dt =>
            {
                if (seconds <= 0f) tick();
                else
                    for (elapsed += dt; elapsed >= seconds - 1e-5f; elapsed -= seconds)
                        tick();
            });
        }

        internal static IDisposable StartCoroutine(IEnumerator routine)
        {
            if (!s_CoroutineHost)
            {
                var go = new GameObject("MainThreadDispatcher");
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_CoroutineHost = go.AddComponent<CoroutineHost>();
            }
            var coroutine = Host.StartCoroutine(s_CoroutineHost, routine);
            return new ActionDisposable(() => Host.StopCoroutines(c => c == coroutine));
        }

        private sealed class CoroutineHost : MonoBehaviour
        {
        }
    }

    public static class Observable
    {
        internal static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) => new AnonymousObservable<T>(subscribe);

        public static IDisposable Subscribe<T>(this IObservable<T> source) => source.Subscribe(new Observer<T>(null));

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) =>
            source.Subscribe(new Observer<T>(onNext));

        /// <summary>
        /// A predicate that throws is not caught in this stub, so the exception leaves OnNext,
        /// unlike UniRx's Where, which passes it to OnError.
        /// </summary>
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) =>
            Create<T>(o => source.Subscribe(new Observer<T>(x =>
            {
                if (predicate(x)) o.OnNext(x);
            }, o.OnError, o.OnCompleted)));

        // Sends the values in lists of count; what is left when the source ends goes last.
        public static IObservable<IList<T>> Buffer<T>(this IObservable<T> source, int count) =>
            Create<IList<T>>(o =>
            {
                // This stub does not check count: with zero or less, each value is sent in a list
                // of its own (1 < 0 fails at once), where UniRx throws ArgumentOutOfRangeException
                // when the operator is called.
                var list = new List<T>();
                return source.Subscribe(new Observer<T>(x =>
                {
                    list.Add(x);
                    if (list.Count < count) return;
                    var full = list;
                    list = new List<T>();
                    o.OnNext(full);
                }, o.OnError, () =>
                {
                    if (list.Count > 0) o.OnNext(list);
                    o.OnCompleted();
                }));
            });

        // Sends the values collected in each period of game time, an empty list if none came.
        public static IObservable<IList<T>> Buffer<T>(this IObservable<T> source, TimeSpan timeSpan) =>
            Create<IList<T>>(o =>
            {
                var list = new List<T>();
                var timer = FrameLoop.Periodic(timeSpan, () =>
                {
                    var collected = list;
                    list = new List<T>();
                    o.OnNext(collected);
                });
                var subscription = source.Subscribe(new Observer<T>(x => list.Add(x), o.OnError, () =>
                {
                    o.OnNext(list);
                    o.OnCompleted();
                }));
                return new ActionDisposable(() =>
                {
                    timer.Dispose();
                    subscription.Dispose();
                });
            });

        // 0 once dueTime of game time has passed, then completion.
        public static IObservable<long> Timer(TimeSpan dueTime) =>
            Create<long>(o => FrameLoop.Periodic(dueTime, () =>
            {
                o.OnNext(0L);
                o.OnCompleted();
            }));

        // 0, 1, 2, ... once every period of game time.
        public static IObservable<long> Interval(TimeSpan period) =>
            Create<long>(o =>
            {
                var n = 0L;
                return FrameLoop.Periodic(period, () => o.OnNext(n++));
            });

        // 0, 1, 2, ... once every engine frame, from the next one.
        public static IObservable<long> EveryUpdate() => Interval(TimeSpan.Zero);

        // Each Subscribe runs the coroutine on the engine; a Unit follows when it ends.
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine) =>
            Create<Unit>(o => FrameLoop.StartCoroutine(Run(coroutine(), o)));

        private static IEnumerator Run(IEnumerator routine, IObserver<Unit> observer)
        {
            while (routine.MoveNext()) yield return routine.Current;
            observer.OnNext(Unit.Default);
            observer.OnCompleted();
        }
    }
}
