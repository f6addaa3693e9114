// Stands in for Caliburn.Micro's event aggregator (IHandle<T> with void Handle, Subscribe/Publish).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Caliburn.Micro
{
    public interface IHandle { }

    public interface IHandle<TMessage> : IHandle
    {
        void Handle(TMessage message);
    }

    public interface IEventAggregator
    {
        bool HandlerExistsFor(Type messageType);
        void Subscribe(object subscriber);
        void Unsubscribe(object subscriber);
        void Publish(object message, Action<Action> marshal);
    }

    public static class EventAggregatorExtensions
    {
        /// <summary>Delivers the message on the calling thread.</summary>
        public static void PublishOnCurrentThread(this IEventAggregator eventAggregator, object message)
        {
            eventAggregator.Publish(message, action => action());
        }

        /// <summary>Delivers the message on the UI thread.</summary>
        public static void PublishOnUIThread(this IEventAggregator eventAggregator, object message)
        {
            eventAggregator.Publish(message, Execute.OnUIThread);
        }
    }

    /// <summary>
    /// Holds subscribers weakly and delivers a published message to every live subscriber that
    /// implements IHandle of the message's type (or of a base type / interface of it).
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly List<Handler> _handlers = new List<Handler>();

        public static Action<Action> DefaultPublicationThreadMarshaller = action => action();

        public Action<Action> PublicationThreadMarshaller { get; set; } = DefaultPublicationThreadMarshaller;

        public virtual bool HandlerExistsFor(Type messageType)
        {
            lock (_handlers) return _handlers.Any(h => h.Handles(messageType) && !h.IsDead);
        }

        public virtual void Subscribe(object subscriber)
        {
            if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
            lock (_handlers)
            {
                if (_handlers.Any(h => h.Matches(subscriber))) return;
                _handlers.Add(new Handler(subscriber));
            }
        }

        public virtual void Unsubscribe(object subscriber)
        {
            if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
            lock (_handlers)
            {
                _handlers.RemoveAll(h => h.Matches(subscriber));
            }
        }

        public virtual void Publish(object message)
        {
            Publish(message, PublicationThreadMarshaller);
        }

        public virtual void Publish(object message, Action<Action> marshal)
        {
            if (message == null) throw new ArgumentNullException(nameof(message));
            if (marshal == null) throw new ArgumentNullException(nameof(marshal));

            Handler[] toNotify;
            lock (_handlers) toNotify = _handlers.ToArray();

            marshal(() =>
            {
                var messageType = message.GetType();
                var dead = toNotify.Where(h => !h.Handle(messageType, message)).ToList();
                if (dead.Count > 0)
                {
                    lock (_handlers) dead.ForEach(d => _handlers.Remove(d));
                }
            });
        }

        private class Handler
        {
            private readonly WeakReference _reference;
            private readonly Dictionary<Type, MethodInfo> _supportedHandlers = new Dictionary<Type, MethodInfo>();

            public Handler(object handler)
            {
                _reference = new WeakReference(handler);
                foreach (var @interface in handler.GetType().GetInterfaces()
                    .Where(x => typeof(IHandle).IsAssignableFrom(x) && x.IsGenericType))
                {
                    var type = @interface.GetGenericArguments()[0];
                    _supportedHandlers[type] = @interface.GetMethod("Handle");
                }
            }

            public bool IsDead => _reference.Target == null;

            public bool Matches(object instance) => _reference.Target == instance;

            public bool Handles(Type messageType) => _supportedHandlers.Any(p => p.Key.IsAssignableFrom(messageType));

            /// <summary>Returns false when the subscriber has been collected.</summary>
            public bool Handle(Type messageType, object message)
            {
                var target = _reference.Target;
                if (target == null) return false;
                foreach (var pair in _supportedHandlers)
                {
                    if (pair.Key.IsAssignableFrom(messageType))
                    {
                        try { pair.Value.Invoke(target, new[] { message }); }
                        catch (TargetInvocationException ex) when (ex.InnerException != null)
                        {
                            // The handler's own exception is rethrown with its original stack,
                            // unlike Caliburn.Micro, where the reflective Invoke lets it surface
                            // wrapped in a TargetInvocationException.
                            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                        }
                    }
                }
                return true;
            }
        }
    }
}
