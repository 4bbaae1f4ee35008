// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent) (the engine is not on this machine).
// An event keeps the listeners added at run time and calls them in the order they were added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_Calls = new List<Delegate>();
        // Listeners set in the inspector (UnityEditor.Events.UnityEventTools); Instantiate copies them.
        internal readonly List<Delegate> m_PersistentCalls = new List<Delegate>();

        internal UnityEventBase CopyPersistent(Func<object, object> retarget)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate call in m_PersistentCalls)
            {
                object target = retarget(call.Target);
                copy.m_PersistentCalls.Add(ReferenceEquals(target, call.Target) ? call : Delegate.CreateDelegate(call.GetType(), target, call.Method));
            }
            return copy;
        }

        internal Delegate[] AllCalls()
        {
            var calls = new List<Delegate>(m_PersistentCalls);
            calls.AddRange(m_Calls);
            return calls.ToArray();
        }

        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            m_Calls.Add(call);
        }

        // A listener added or removed by a listener takes effect from the next Invoke, as in Unity.
        public void Invoke()
        {
            foreach (UnityAction call in AllCalls())
                call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            m_Calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in AllCalls())
                call(arg0);
        }
    }
}

namespace UnityEditor.Events
{
    // The inspector's wiring of an event to a method, which the host's prefabs stand in for.
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEngine.Events.UnityEvent unityEvent, UnityEngine.Events.UnityAction call)
        {
            unityEvent.m_PersistentCalls.Add(call);
        }
    }
}
