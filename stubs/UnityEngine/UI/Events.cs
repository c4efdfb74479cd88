// Stand-in for UnityEngine.Events: UnityEvent (runtime listeners, plus persistent calls that Instantiate remaps) and UnityAction.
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
        [SerializeField] internal Object m_Target;
        [SerializeField] internal string m_MethodName;
        [SerializeField] internal Object m_ObjectArgument; // the object a call wired with one is given
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        internal readonly List<Delegate> m_Calls = new List<Delegate>();

        internal void Add(Delegate d)
        {
            if (d != null) m_Calls.Add(d);
        }

        internal void Remove(Delegate d)
        {
            int i = m_Calls.FindIndex(x => x.Equals(d));
            if (i >= 0) m_Calls.RemoveAt(i);
        }

        // What a listener wired in the editor does: it targets an object and survives Instantiate (remapped to the copy).
        internal void AddPersistent(Delegate d, Object argument = null)
        {
            if (d.Target is Object o) m_PersistentCalls.Add(new PersistentCall { m_Target = o, m_MethodName = d.Method.Name, m_ObjectArgument = argument });
            else Add(d);
        }

        public void RemoveAllListeners() => m_Calls.Clear();

        protected void InvokeAll(object[] args)
        {
            object[] eventArgs = args;
            foreach (var p in m_PersistentCalls.ToArray())
            {
                if (p.m_Target == null) continue;
                args = p.m_ObjectArgument != null ? new object[] { p.m_ObjectArgument } : eventArgs;
                MethodInfo m = null;
                for (var t = p.m_Target.GetType(); t != null && m == null; t = t.BaseType)
                    foreach (var c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (c.Name == p.m_MethodName && c.GetParameters().Length <= args.Length) { m = c; break; }
                if (m == null) continue;
                var a = new object[m.GetParameters().Length];
                Array.Copy(args, a, a.Length);
                try { m.Invoke(p.m_Target, a); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
            foreach (var d in m_Calls.ToArray())
            {
                try { d.DynamicInvoke(args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        /// <summary>
        /// Public here so code can wire editor-style calls; Unity adds persistent listeners only
        /// through the editor's UnityEventTools.
        /// </summary>
        public void AddPersistentListener(UnityAction call) => AddPersistent(call);
        // A listener wired in the editor with an object argument, the object given to the call.
        public void AddPersistentListener<T>(UnityAction<T> call, T argument) where T : Object => AddPersistent(call, argument);
        public void Invoke() => InvokeAll(Array.Empty<object>());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void AddPersistentListener(UnityAction<T0> call) => AddPersistent(call);
        // A listener wired in the editor to a method that takes no argument.
        public void AddPersistentListener(UnityAction call) => AddPersistent(call);
        public void Invoke(T0 arg0) => InvokeAll(new object[] { arg0 });
    }
}
