// Stand-in for the engine's UnityEvent family: calls saved in a prefab (m_PersistentCalls) and listeners added in code, both invoked.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>EventDefined passes the event's own arguments; the others pass the saved argument (none for Void).</summary>
    public enum PersistentListenerMode { EventDefined, Void, Object, Int, Float, String, Bool }

    [Serializable]
    public class ArgumentCache
    {
        public Object m_ObjectArgument;
        public int m_IntArgument;
        public float m_FloatArgument;
        public string m_StringArgument;
        public bool m_BoolArgument;
    }

    /// <summary>A call set in a prefab: a method by name on the target (on a GameObject: on it or its first component that has it).</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object m_Target;
        public string m_MethodName;
        public PersistentListenerMode m_Mode;
        public ArgumentCache m_Arguments = new ArgumentCache();

        internal void Invoke(object[] eventArgs)
        {
            if (m_Target == null || string.IsNullOrEmpty(m_MethodName)) return;
            var a = m_Arguments ?? new ArgumentCache();
            object[] args = m_Mode switch
            {
                PersistentListenerMode.EventDefined => eventArgs,
                PersistentListenerMode.Void => new object[0],
                PersistentListenerMode.Object => new object[] { a.m_ObjectArgument },
                PersistentListenerMode.Int => new object[] { a.m_IntArgument },
                PersistentListenerMode.Float => new object[] { a.m_FloatArgument },
                PersistentListenerMode.String => new object[] { a.m_StringArgument },
                _ => new object[] { a.m_BoolArgument },
            };
            IEnumerable<object> targets = m_Target is GameObject go ? new object[] { go }.Concat(go.GetComponents<Component>()) : new object[] { m_Target };
            foreach (object target in targets)
            {
                MethodInfo method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == m_MethodName && Fits(m.GetParameters(), args));
                if (method == null) continue;
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                return;
            }
            Debug.LogError($"UnityEvent: no method {m_MethodName} fits on {m_Target.name}");
        }

        static bool Fits(ParameterInfo[] ps, object[] args) => ps.Length == args.Length
            && ps.Zip(args, (p, a) => a == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(a)).All(x => x);
    }

    [Serializable]
    public class PersistentCallGroup
    {
        public List<PersistentCall> m_Calls = new List<PersistentCall>();
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private PersistentCallGroup m_PersistentCalls = new PersistentCallGroup();

        /// <summary>Added in code; not serialized, so a clone of a prefab starts without them.</summary>
        [NonSerialized] private List<Delegate> listeners;
        private List<Delegate> Listeners => listeners ??= new List<Delegate>();

        protected void Add(Delegate call) => Listeners.Add(call);
        protected void Remove(Delegate call) => Listeners.RemoveAll(d => d.Equals(call));

        /// <summary>Runs the saved calls, then returns a snapshot of the code listeners for the caller to run.</summary>
        protected Delegate[] Prepare(params object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls?.m_Calls ?? new List<PersistentCall>()) call.Invoke(args);
            return Listeners.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { foreach (UnityAction a in Prepare()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Prepare(arg0)) a(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> a in Prepare(arg0, arg1)) a(arg0, arg1); }
    }
}
