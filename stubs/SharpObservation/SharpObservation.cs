// Stand-in for the outside event library SharpObservation that no registry serves. Written from the
// program's calls: EventsObject keeps the handlers of its events in a table keyed by EventKey, and
// WeakDelegate.MakeWeak wraps a handler so that the event does not keep the handler's object alive
// (the wrapper does nothing once that object has been collected).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace SharpObservation
{
    /// <summary>
    /// Identifies one event of an EventsObject.
    /// </summary>
    public sealed class EventKey<TDelegate> where TDelegate : class
    {
    }

    /// <summary>
    /// Base of the objects that store their event handlers by EventKey.
    /// </summary>
    public abstract class EventsObject
    {
        private readonly Dictionary<object, Delegate> _handlers = new Dictionary<object, Delegate>();

        protected void AddHandler<TDelegate>(EventKey<TDelegate> key, TDelegate handler) where TDelegate : class
        {
            lock (_handlers)
            {
                Delegate current;
                _handlers.TryGetValue(key, out current);
                _handlers[key] = Delegate.Combine(current, handler as Delegate);
            }
        }

        protected void RemoveHandler<TDelegate>(EventKey<TDelegate> key, TDelegate handler) where TDelegate : class
        {
            lock (_handlers)
            {
                Delegate current;
                if (_handlers.TryGetValue(key, out current))
                {
                    var remaining = Delegate.Remove(current, handler as Delegate);
                    if (remaining == null)
                    {
                        _handlers.Remove(key);
                    }
                    else
                    {
                        _handlers[key] = remaining;
                    }
                }
            }
        }

        /// <summary>
        /// Calls raise with the handlers of the event, if it has any.
        /// </summary>
        protected void RaiseEvent<TDelegate>(EventKey<TDelegate> key, Action<TDelegate> raise) where TDelegate : class
        {
            Delegate current;
            lock (_handlers)
            {
                _handlers.TryGetValue(key, out current);
            }
            var handler = current as TDelegate;
            if (handler != null)
            {
                raise(handler);
            }
        }
    }

    /// <summary>
    /// Makes handlers that hold their object weakly.
    /// </summary>
    public static class WeakDelegate
    {
        /// <summary>
        /// Returns a delegate of the same type that calls the handler while its object is alive
        /// and does nothing afterwards. A static handler is returned as it is.
        /// </summary>
        public static TDelegate MakeWeak<TDelegate>(TDelegate handler) where TDelegate : class
        {
            var strong = handler as Delegate;
            if (strong == null || strong.Target == null)
            {
                return handler;
            }

            var invoke = typeof(TDelegate).GetMethod("Invoke");
            var parameters = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            var weakHandler = new WeakHandler(strong.Target, strong.Method);
            var call = Expression.Call(
                Expression.Constant(weakHandler),
                typeof(WeakHandler).GetMethod("Invoke"),
                Expression.NewArrayInit(typeof(object), parameters.Select(p => Expression.Convert(p, typeof(object)))));
            Expression body = invoke.ReturnType == typeof(void)
                ? (Expression)call
                : Expression.Convert(call, invoke.ReturnType);
            return Expression.Lambda<TDelegate>(body, parameters).Compile();
        }

        private sealed class WeakHandler
        {
            private readonly WeakReference _target;
            private readonly MethodInfo _method;

            public WeakHandler(object target, MethodInfo method)
            {
                _target = new WeakReference(target);
                _method = method;
            }

            public object Invoke(object[] arguments)
            {
                var target = _target.Target;
                if (target == null)
                {
                    return _method.ReturnType.IsValueType && _method.ReturnType != typeof(void) ? Activator.CreateInstance(_method.ReturnType) : null;
                }
                return _method.Invoke(target, arguments);
            }
        }
    }
}
