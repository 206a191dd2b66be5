// Stand-in for UnityEngine.Events (Unity engine, not available here): UnityAction delegates and
// UnityEvent. Invoke runs the persistent calls a prefab sets up (target and method name), then the
// listeners added at run time.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] List<Delegate> m_Calls;

        protected void AddCall(Delegate call)
        {
            (m_Calls ??= new List<Delegate>()).Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            m_Calls?.RemoveAll(c => c.Equals(call));
        }

        // Removes the run-time listeners only; persistent calls stay.
        public void RemoveAllListeners()
        {
            m_Calls?.Clear();
        }

        // Runs the persistent calls and returns the run-time listeners to call.
        protected Delegate[] InvokePersistent(object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.target == null)
                    continue;
                // Every persistent call whose target is set runs here; Unity also honours each
                // call's state (off, editor and runtime, runtime only) and its stored argument
                // mode, and this stub keeps neither.
                MethodInfo method = FindMethod(call.target.GetType(), call.methodName, args.Length);
                if (method != null)
                    method.Invoke(call.target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
            }
            return m_Calls == null ? Array.Empty<Delegate>() : m_Calls.ToArray();
        }

        // Prefers the overload that takes the event's argument, else one without parameters.
        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            MethodInfo none = null;
            for (; type != null; type = type.BaseType)
            {
                foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name)
                        continue;
                    int n = m.GetParameters().Length;
                    // Overloads are matched by parameter count only; Unity also requires the
                    // parameter types to fit the event's argument types.
                    if (n == argCount)
                        return m;
                    if (n == 0)
                        none ??= m;
                }
            }
            return none;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in InvokePersistent(Array.Empty<object>()))
                call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in InvokePersistent(new object[] { arg0 }))
                call(arg0);
        }
    }
}
