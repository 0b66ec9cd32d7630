// Stand-in for Prism v2 (Composite Application Library): the event aggregator and CompositePresentationEvent<T>.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;
using Microsoft.Practices.Composite.Events;

namespace Microsoft.Practices.Composite.Events
{
    /// <summary>
    /// Base of every event that IEventAggregator hands out.
    /// </summary>
    public abstract class EventBase
    {
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>
    /// Holds one instance per event type, created on first request.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (events)
            {
                EventBase existing;
                if (!events.TryGetValue(typeof(TEventType), out existing))
                {
                    existing = new TEventType();
                    events.Add(typeof(TEventType), existing);
                }
                return (TEventType)existing;
            }
        }
    }
}

namespace Microsoft.Practices.Composite.Presentation.Events
{
    public enum ThreadOption
    {
        /// <summary>The subscriber runs synchronously on the publisher's thread.</summary>
        PublisherThread,
        /// <summary>The subscriber runs through the Dispatcher of the thread that subscribed.</summary>
        UIThread,
        /// <summary>The subscriber runs on a thread-pool thread.</summary>
        BackgroundThread
    }

    public class CompositePresentationEvent<TPayload> : EventBase
    {
        private sealed class Subscription
        {
            public Action<TPayload> Action;
            public ThreadOption ThreadOption;
            public Dispatcher Dispatcher;
        }

        private readonly List<Subscription> subscriptions = new List<Subscription>();

        public virtual void Subscribe(Action<TPayload> action)
        {
            Subscribe(action, ThreadOption.PublisherThread);
        }

        public virtual void Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            if (action == null)
                throw new ArgumentNullException("action");
            var subscription = new Subscription { Action = action, ThreadOption = threadOption };
            if (threadOption == ThreadOption.UIThread)
                subscription.Dispatcher = Dispatcher.CurrentDispatcher;
            lock (subscriptions)
                subscriptions.Add(subscription);
        }

        /// <summary>
        /// Removes the first subscription made with an equal delegate; does nothing when there is none.
        /// </summary>
        public virtual void Unsubscribe(Action<TPayload> subscriber)
        {
            lock (subscriptions)
            {
                int index = subscriptions.FindIndex(s => s.Action == subscriber);
                if (index >= 0)
                    subscriptions.RemoveAt(index);
            }
        }

        public virtual void Publish(TPayload payload)
        {
            Subscription[] current;
            lock (subscriptions)
                current = subscriptions.ToArray();
            foreach (Subscription subscription in current)
            {
                Action<TPayload> action = subscription.Action;
                switch (subscription.ThreadOption)
                {
                    case ThreadOption.UIThread:
                        subscription.Dispatcher.BeginInvoke(DispatcherPriority.Normal, action, payload);
                        break;
                    case ThreadOption.BackgroundThread:
                        ThreadPool.QueueUserWorkItem(state => action(payload));
                        break;
                    default:
                        action(payload);
                        break;
                }
            }
        }
    }
}
