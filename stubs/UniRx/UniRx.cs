// Replacement for the UniRx library: ReactiveProperty, Observable.Timer on the main loop,
// Subscribe(Action) and AddTo(Component), as the scripts call them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public class ReactiveProperty<T> : IObservable<T>
    {
        T value;
        List<IObserver<T>> observers = new List<IObserver<T>>();

        public ReactiveProperty() { }
        public ReactiveProperty(T initialValue) { value = initialValue; }

        public T Value
        {
            get => value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                foreach (IObserver<T> o in observers.ToArray()) o.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observers.Add(observer);
            observer.OnNext(value);
            return new Disposable(() => observers.Remove(observer));
        }
    }

    public static class Observable
    {
        public static IObservable<long> Timer(TimeSpan dueTime) => new TimerObservable { due = (float)dueTime.TotalSeconds };

        class TimerObservable : IObservable<long>
        {
            internal float due;

            public IDisposable Subscribe(IObserver<long> observer)
            {
                // The timer only calls OnNext(0) and never OnCompleted, whereas UniRx's
                // Observable.Timer completes right after its single value.
                var timer = new MainThreadDispatcher.Timer { at = Time.time + due, fire = () => observer.OnNext(0L) };
                MainThreadDispatcher.Instance.timers.Add(timer);
                return new Disposable(() => MainThreadDispatcher.Instance.timers.Remove(timer));
            }
        }
    }

    public class MainThreadDispatcher : MonoBehaviour
    {
        internal class Timer
        {
            internal float at;
            internal Action fire;
        }

        static MainThreadDispatcher instance;
        internal List<Timer> timers = new List<Timer>();

        internal static MainThreadDispatcher Instance
        {
            get
            {
                if (instance == null) instance = new GameObject("MainThreadDispatcher").AddComponent<MainThreadDispatcher>();
                return instance;
            }
        }

        void Update()
        {
            foreach (Timer t in timers.ToArray())
            {
                if (Time.time < t.at || !timers.Remove(t)) continue;
                try { t.fire(); }
                catch (Exception e) { Frame.Report(e); }
            }
        }
    }

    class Disposable : IDisposable
    {
        Action dispose;
        public Disposable(Action dispose) { this.dispose = dispose; }

        public void Dispose()
        {
            dispose?.Invoke();
            dispose = null;
        }
    }

    class Observer<T> : IObserver<T>
    {
        internal Action<T> onNext;
        public void OnNext(T value) => onNext(value);
        /// <summary>
        /// The error is only reported and the program goes on; in UniRx, Subscribe with just an
        /// onNext handler rethrows it.
        /// </summary>
        public void OnError(Exception error) => Frame.Report(error);
        public void OnCompleted() { }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) =>
            source.Subscribe(new Observer<T> { onNext = onNext });

        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            // If the object is already destroyed, its event never fires again, so the subscription
            // is never disposed; UniRx disposes it at once in that case.
            component.gameObject.destroyedEvent += disposable.Dispose;
            return disposable;
        }
    }
}
