// Stand-in for Caliburn.Micro's WPF part, written from this repository's callers: the event
// aggregator the bootstrappers register (nothing publishes yet): subscribers implementing
// IHandle<T> receive each published message assignable to T.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Caliburn.Micro
{
    public interface IHandle<TMessage>
    {
        void Handle(TMessage message);
    }

    public interface IEventAggregator
    {
        void Subscribe(object subscriber);
        void Unsubscribe(object subscriber);
        void Publish(object message);
    }

    public class EventAggregator : IEventAggregator
    {
        // Held weakly, so a subscribed view model that is otherwise gone is not kept alive.
        private readonly List<WeakReference> subscribers = new List<WeakReference>();

        public void Subscribe(object subscriber)
        {
            lock (subscribers)
            {
                if (subscribers.Any(w => w.Target == subscriber)) return;
                subscribers.Add(new WeakReference(subscriber));
            }
        }

        public void Unsubscribe(object subscriber)
        {
            lock (subscribers)
            {
                subscribers.RemoveAll(w => w.Target == null || w.Target == subscriber);
            }
        }

        /// <summary>Calls Handle on every subscriber with an IHandle&lt;T&gt; that accepts the
        /// message, on the UI thread.</summary>
        public void Publish(object message)
        {
            if (message == null) throw new ArgumentNullException("message");
            List<object> targets;
            lock (subscribers)
            {
                subscribers.RemoveAll(w => w.Target == null);
                targets = subscribers.Select(w => w.Target).Where(t => t != null).ToList();
            }
            UIThread.Run(() =>
            {
                foreach (object target in targets)
                {
                    foreach (Type handler in target.GetType().GetInterfaces())
                    {
                        if (!handler.IsGenericType || handler.GetGenericTypeDefinition() != typeof(IHandle<>)) continue;
                        if (!handler.GetGenericArguments()[0].IsInstanceOfType(message)) continue;
                        handler.GetMethod("Handle").Invoke(target, new[] { message });
                    }
                }
            });
        }
    }
}
