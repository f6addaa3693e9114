using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Caliburn.Micro;

namespace Selmetra.Calibration.Metcal
{
    /// <summary>
    /// Publishes the runtime's events through the shared event aggregator and subscribes handlers
    /// to it. Subscribe&lt;T&gt; routes only T events to the handler, whatever other IHandle
    /// interfaces it has; Subscribe(object) routes every event for which the object has a public
    /// Handle(event) method. Events are delivered at once, on the UI thread when there is one, so a
    /// caller can read what a handler set on the event after TriggerEvent returns.
    /// </summary>
    public class CommandRunner
    {
        private readonly IEventAggregator _events;
        // The aggregator holds subscribers weakly, so the runner keeps its forwarders alive.
        private readonly List<object> _forwarders = new List<object>();

        public CommandRunner(IEventAggregator events)
        {
            _events = events ?? throw new ArgumentNullException(nameof(events));
        }

        public void Subscribe<T>(IHandle<T> handler)
        {
            if (handler == null) return;
            lock (_forwarders)
            {
                if (_forwarders.OfType<Forwarder<T>>().Any(f => ReferenceEquals(f.Target, handler))) return;
                var forwarder = new Forwarder<T>(handler);
                _forwarders.Add(forwarder);
                _events.Subscribe(forwarder);
            }
        }

        public void Subscribe(object handler)
        {
            if (handler == null) return;
            lock (_forwarders)
            {
                if (_forwarders.OfType<MethodForwarder>().Any(f => ReferenceEquals(f.Target, handler))) return;
                var forwarder = new MethodForwarder(handler);
                _forwarders.Add(forwarder);
                _events.Subscribe(forwarder);
            }
        }

        public void TriggerEvent<T>(T message)
        {
            if (message == null) return;
            _events.PublishOnUIThread(message);
        }

        private class Forwarder<T> : IHandle<T>
        {
            public Forwarder(IHandle<T> target) { Target = target; }
            public IHandle<T> Target { get; }
            public void Handle(T message) => Target.Handle(message);
        }

        private class MethodForwarder : IHandle<object>
        {
            private readonly MethodInfo[] _handlers;

            public MethodForwarder(object target)
            {
                Target = target;
                _handlers = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .Where(m => m.Name == "Handle" && m.ReturnType == typeof(void) && m.GetParameters().Length == 1)
                    .ToArray();
            }

            public object Target { get; }

            public void Handle(object message)
            {
                var type = message.GetType();
                // The most specific Handle method for the event's type.
                var method = _handlers
                    .Where(m => m.GetParameters()[0].ParameterType.IsAssignableFrom(type))
                    .OrderBy(m => Depth(type, m.GetParameters()[0].ParameterType))
                    .FirstOrDefault();
                if (method == null) return;
                try { method.Invoke(Target, new[] { message }); }
                catch (TargetInvocationException ex) when (ex.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
            }

            private static int Depth(Type type, Type parameterType)
            {
                int depth = 0;
                for (var t = type; t != null && t != parameterType; t = t.BaseType) depth++;
                return depth;
            }
        }
    }
}
