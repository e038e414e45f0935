// Stand-in for UnityEngine.Events: UnityAction, UnityEventBase, UnityEvent (runtime listeners plus calls set in a view).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        // Calls set in a view ("persistent" calls): kept by RemoveAllListeners and copied by Instantiate.
        [NonSerialized] private readonly List<KeyValuePair<Object, MethodInfo>> persistent = new List<KeyValuePair<Object, MethodInfo>>();
        [NonSerialized] internal readonly List<Delegate> runtime = new List<Delegate>();

        /// <summary>Removes the listeners added from code.</summary>
        public void RemoveAllListeners()
        {
            runtime.Clear();
        }

        internal void AddPersistent(Object target, MethodInfo method)
        {
            persistent.Add(new KeyValuePair<Object, MethodInfo>(target, method));
        }

        internal void CopyPersistent(UnityEventBase from, Dictionary<Object, Object> map)
        {
            persistent.Clear();
            foreach (var call in from.persistent)
            {
                Object target;
                if (!map.TryGetValue(call.Key, out target))
                    target = call.Key;
                persistent.Add(new KeyValuePair<Object, MethodInfo>(target, call.Value));
            }
        }

        protected void InvokePersistent()
        {
            foreach (var call in persistent.ToArray())
            {
                if (call.Key == null)
                    continue;
                try
                {
                    call.Value.Invoke(call.Key, null);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            runtime.Add(call);
        }

        /// <summary>Persistent calls first, then the listeners in the order added; an exception stops the rest, as in Unity.</summary>
        public void Invoke()
        {
            InvokePersistent();
            foreach (Delegate d in runtime.ToArray())
                ((UnityAction)d)();
        }
    }
}
