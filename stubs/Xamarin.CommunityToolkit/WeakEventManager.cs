// Stand-in for Xamarin.CommunityToolkit.Helpers: the generic WeakEventManager (handlers held weakly by target), RaiseEvent on Xamarin.Forms' WeakEventManager, and XCT.Init.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace Xamarin.CommunityToolkit.Helpers
{
    public class WeakEventManager<TEventArgs>
    {
        private readonly Dictionary<string, List<(WeakReference Target, MethodInfo Method)>> _handlers =
            new Dictionary<string, List<(WeakReference Target, MethodInfo Method)>>();

        /// <summary>
        /// A null or blank event name is accepted here when adding or removing. The toolkit throws
        /// ArgumentNullException for it.
        /// </summary>
        public void AddEventHandler(EventHandler<TEventArgs> handler, [CallerMemberName] string eventName = "")
        {
            if (handler == null)
            {
                throw new ArgumentNullException(nameof(handler));
            }

            lock (_handlers)
            {
                if (!_handlers.TryGetValue(eventName, out var list))
                {
                    _handlers[eventName] = list = new List<(WeakReference, MethodInfo)>();
                }

                list.Add((handler.Target == null ? null : new WeakReference(handler.Target), handler.Method));
            }
        }

        public void RemoveEventHandler(EventHandler<TEventArgs> handler, [CallerMemberName] string eventName = "")
        {
            if (handler == null)
            {
                throw new ArgumentNullException(nameof(handler));
            }

            lock (_handlers)
            {
                if (!_handlers.TryGetValue(eventName, out var list))
                {
                    return;
                }

                var index = list.FindIndex(s => s.Method == handler.Method && s.Target?.Target == handler.Target);
                if (index >= 0)
                {
                    list.RemoveAt(index);
                }
            }
        }

        public void RaiseEvent(object sender, TEventArgs eventArgs, string eventName)
        {
            var toRaise = new List<(object Target, MethodInfo Method)>();
            lock (_handlers)
            {
                if (!_handlers.TryGetValue(eventName, out var list))
                {
                    return;
                }

                // Subscribers whose target was collected are dropped.
                list.RemoveAll(s => s.Target != null && !s.Target.IsAlive);
                foreach (var (target, method) in list)
                {
                    var alive = target?.Target;
                    if (target == null || alive != null)
                    {
                        toRaise.Add((alive, method));
                    }
                }
            }

            foreach (var (target, method) in toRaise)
            {
                try
                {
                    method.Invoke(target, new[] { sender, (object)eventArgs });
                }
                catch (TargetInvocationException ex) when (ex.InnerException != null)
                {
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
            }
        }
    }

    public static class WeakEventManagerExtensions
    {
        public static void RaiseEvent(this Xamarin.Forms.WeakEventManager weakEventManager, object sender, object eventArgs, string eventName)
        {
            weakEventManager.HandleEvent(sender, eventArgs, eventName);
        }
    }

    public static class XCT
    {
        // Nothing to set up off the phone.
        public static void Init()
        {
        }
    }
}
