using System;

namespace Utilities
{
    /// <summary>
    /// Helpers that call every handler of a multicast Action one at a time.
    /// </summary>
    public static class DelegatesUtilities
    {
        /// <summary>
        /// Invokes the event asynch as it might take some time to finish. <br />
        /// One subscriber cannot know how long will be the invocation, therefore invoking this way will guarantee every subscriber will recieve the call.
        /// </summary>
        /// <param name="action"></param>
        /// <param name="param1"></param>
        /// <param name="param2"></param>
        /// <param name="param3"></param>
        /// <param name="param4"></param>
        public static void InvokeAsyncOnInvocationList<T1, T2, T3, T4>(this Action<T1, T2, T3, T4> action, T1 param1, T2 param2, T3 param3, T4 param4)
        {
            if (action != null)
            {
                // Each subscriber is started on its own, so a slow handler does not hold up the
                // others.
                foreach (Delegate del in action.GetInvocationList())
                {
                    var act = (Action<T1, T2, T3, T4>)del;
                    // BeginInvoke runs the handler on a thread-pool thread. EndInvoke is never
                    // called, so a handler's exception is not seen by the caller. Delegate
                    // BeginInvoke is supported on .NET Framework only.
                    act.BeginInvoke(param1, param2, param3, param4, null, null);
                }
            }
        }

        /// <summary>
        /// Invokes the event asynch as it might take some time to finish. <br />
        /// One subscriber cannot know how long will be the invocation, therefore invoking this way will guarantee every subscriber will recieve the call.
        /// </summary>
        /// <param name="action"></param>
        /// <param name="param1"></param>
        /// <param name="param2"></param>
        /// <param name="param3"></param>
        public static void InvokeAsyncOnInvocationList<T1, T2, T3>(this Action<T1, T2, T3> action, T1 param1, T2 param2, T3 param3)
        {
            if (action != null)
            {
                foreach (Delegate del in action.GetInvocationList())
                {
                    var act = (Action<T1, T2, T3>)del;
                    act.BeginInvoke(param1, param2, param3, null, null);
                }
            }
        }

        /// <summary>
        /// Invokes the event asynch as it might take some time to finish. <br />
        /// One subscriber cannot know how long will be the invocation, therefore invoking this way will guarantee every subscriber will recieve the call.
        /// </summary>
        /// <param name="action"></param>
        /// <param name="param1"></param>
        /// <param name="param2"></param>
        public static void InvokeAsyncOnInvocationList<T1, T2>(this Action<T1, T2> action, T1 param1, T2 param2)
        {
            if (action != null)
            {
                foreach (Delegate del in action.GetInvocationList())
                {
                    var act = (Action<T1, T2>)del;
                    act.BeginInvoke(param1, param2, null, null);
                }
            }
        }

        /// <summary>
        /// Invokes the event asynch as it might take some time to finish. <br />
        /// One subscriber cannot know how long will be the invocation, therefore invoking this way will guarantee every subscriber will recieve the call.
        /// </summary>
        /// <param name="action"></param>
        /// <param name="param1"></param>
        public static void InvokeAsyncOnInvocationList<T1>(this Action<T1> action, T1 param1)
        {
            if (action != null)
            {
                foreach (Delegate del in action.GetInvocationList())
                {
                    var act = (Action<T1>)del;
                    act.BeginInvoke(param1, null, null);
                }
            }
        }

        /// <summary>
        /// Invokes the event asynch as it might take some time to finish. <br />
        /// One subscriber cannot know how long will be the invocation, therefore invoking this way will guarantee every subscriber will recieve the call.
        /// </summary>
        /// <param name="action"></param>
        public static void InvokeAsyncOnInvocationList(this Action action)
        {
            if (action != null)
            {
                foreach (Delegate del in action.GetInvocationList())
                {
                    var act = (Action)del;
                    act.BeginInvoke(null, null);
                }
            }
        }


        /// <summary>
        /// Invokes the event synch on each of the called delegates.
        /// </summary>
        /// <param name="action"></param>
        /// <param name="param1"></param>
        /// <param name="param2"></param>
        /// <param name="param3"></param>
        /// <param name="param4"></param>
        public static void InvokeSyncOnInvocationList<T1, T2, T3, T4, T5>(this Action<T1, T2, T3, T4, T5> action, T1 param1, T2 param2, T3 param3, T4 param4, T5 param5)
        {
            if (action != null)
            {
                // The handlers run in order on the caller's thread. If one throws, the handlers
                // after it do not run.
                foreach (Delegate del in action.GetInvocationList())
                {
                    var act = (Action<T1, T2, T3, T4, T5>)del;
                    act(param1, param2, param3, param4, param5);
                }
            }
        }

        public static void InvokeSyncOnInvocationList<T1, T2, T3, T4>(this Action<T1, T2, T3, T4> action, T1 param1, T2 param2, T3 param3, T4 param4)
        {
            if (action != null)
            {
                foreach (Delegate del in action.GetInvocationList())
                {
                    var act = (Action<T1, T2, T3, T4>)del;
                    act(param1, param2, param3, param4);
                }
            }
        }


        public static void InvokeSyncOnInvocationList<T1, T2, T3>(this Action<T1, T2, T3> action, T1 param1, T2 param2, T3 param3)
        {
            if (action != null)
            {
                foreach (Delegate del in action.GetInvocationList())
                {
                    var act = (Action<T1, T2, T3>)del;
                    act(param1, param2, param3);
                }
            }
        }

        public static void InvokeSyncOnInvocationList<T1, T2>(this Action<T1, T2> action, T1 param1, T2 param2)
        {
            if (action != null)
            {
                foreach (Delegate del in action.GetInvocationList())
                {
                    var act = (Action<T1, T2>)del;
                    act(param1, param2);
                }
            }
        }

        public static void InvokeSyncOnInvocationList<T1>(this Action<T1> action, T1 param1)
        {
            if (action != null)
            {
                foreach (Delegate del in action.GetInvocationList())
                {
                    var act = (Action<T1>)del;
                    act(param1);
                }
            }
        }

        public static void InvokeSyncOnInvocationList(this Action action)
        {
            if (action != null)
            {
                foreach (Delegate del in action.GetInvocationList())
                {
                    var act = (Action)del;
                    act();
                }
            }
        }

    }
}
