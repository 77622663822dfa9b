// Stand-in for UniRx (the library is not here): Observable.Timer(...).Subscribe. As in UniRx, the
// timers run on the main thread through a MainThreadDispatcher object in the scene, on the player
// loop's scaled time: a timer sends 0 and completes once its due time has passed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return new TimerObservable((float)dueTime.TotalSeconds);
        }

        class TimerObservable : IObservable<long>
        {
            readonly float dueTime;

            public TimerObservable(float dueTime)
            {
                this.dueTime = dueTime;
            }

            public IDisposable Subscribe(IObserver<long> observer)
            {
                return MainThreadDispatcher.Instance.AddTimer(Time.time + dueTime, observer);
            }
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new AnonymousObserver<T>(onNext));
        }

        class AnonymousObserver<T> : IObserver<T>
        {
            readonly Action<T> onNext;

            public AnonymousObserver(Action<T> onNext)
            {
                this.onNext = onNext;
            }

            public void OnNext(T value) { onNext(value); }

            public void OnError(Exception error) { throw error; }

            public void OnCompleted() { }
        }
    }

    public class MainThreadDispatcher : MonoBehaviour
    {
        static MainThreadDispatcher instance;

        class Timer : IDisposable
        {
            public float at;
            public IObserver<long> observer;
            public bool disposed;

            public void Dispose() { disposed = true; }
        }

        readonly List<Timer> timers = new List<Timer>();

        public static MainThreadDispatcher Instance
        {
            get
            {
                // A new scene destroys the old dispatcher, and its timers with it.
                if (instance == null)
                {
                    // This stub creates a new dispatcher without looking for one already in the
                    // scene, and does not keep it across scene loads. UniRx's dispatcher first
                    // searches the scene with FindObjectOfType and marks the dispatcher it uses
                    // DontDestroyOnLoad.
                    instance = new GameObject("MainThreadDispatcher").AddComponent<MainThreadDispatcher>();
                }
                return instance;
            }
        }

        internal IDisposable AddTimer(float at, IObserver<long> observer)
        {
            Timer timer = new Timer { at = at, observer = observer };
            timers.Add(timer);
            return timer;
        }

        void Update()
        {
            foreach (Timer timer in timers.ToArray())
            {
                if (timer.disposed || timer.at > Time.time)
                {
                    continue;
                }
                timers.Remove(timer);
                try
                {
                    timer.observer.OnNext(0);
                    timer.observer.OnCompleted();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            timers.RemoveAll(t => t.disposed);
        }
    }
}
