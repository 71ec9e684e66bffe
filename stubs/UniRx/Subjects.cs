// Stand-in for UniRx's Subject and ReactiveProperty: values pushed to every current subscriber;
// a ReactiveProperty sends its current value on subscribe, then each change.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public class Subject<T> : IObservable<T>, IObserver<T>
    {
        private readonly List<IObserver<T>> m_Observers = new List<IObserver<T>>();
        private bool m_Stopped;
        private Exception m_Error;

        public void OnNext(T value)
        {
            foreach (var o in m_Observers.ToArray())
                if (m_Observers.Contains(o)) o.OnNext(value);
        }

        public void OnError(Exception error) => Stop(error);
        public void OnCompleted() => Stop(null);

        private void Stop(Exception error)
        {
            if (m_Stopped) return;
            m_Stopped = true;
            m_Error = error;
            var observers = m_Observers.ToArray();
            m_Observers.Clear();
            foreach (var o in observers) Finish(o);
        }

        private void Finish(IObserver<T> observer)
        {
            if (m_Error != null) observer.OnError(m_Error);
            else observer.OnCompleted();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (m_Stopped) Finish(observer);
            else m_Observers.Add(observer);
            return new ActionDisposable(() => m_Observers.Remove(observer));
        }
    }

    public class ReactiveProperty<T> : IObservable<T>
    {
        private readonly Subject<T> m_Changed = new Subject<T>();
        private T m_Value;

        public ReactiveProperty()
        {
        }

        public ReactiveProperty(T initialValue) => m_Value = initialValue;

        // Setting a value equal to the current one sends nothing.
        public T Value
        {
            get => m_Value;
            set
            {
                if (!EqualityComparer<T>.Default.Equals(m_Value, value)) SetValueAndForceNotify(value);
            }
        }

        public void SetValueAndForceNotify(T value)
        {
            m_Value = value;
            m_Changed.OnNext(value);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            var subscription = m_Changed.Subscribe(observer);
            observer.OnNext(m_Value);
            return subscription;
        }
    }
}
