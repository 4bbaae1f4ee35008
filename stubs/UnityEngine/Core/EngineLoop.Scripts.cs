// The engine loop of the Unity stand-in: script messages by reflection, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        // The script's own method of that name (any access, the most derived), without parameters or
        // with one bool (OnApplicationPause).
        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> methods;
            if (!s_Methods.TryGetValue(type, out methods)) s_Methods[type] = methods = new Dictionary<string, MethodInfo>();
            MethodInfo found;
            if (methods.TryGetValue(name, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(Declared))
                {
                    if (method.Name != name || method.IsGenericMethodDefinition) continue;
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length == 0) { found = method; break; }
                    if (parameters.Length == 1 && parameters[0].ParameterType == typeof(bool) && found == null) found = method;
                }
            }
            methods[name] = found;
            return found;
        }

        private static void Call(MonoBehaviour script, string name, object argument)
        {
            MethodInfo method = FindMethod(script.GetType(), name);
            if (method != null) Call(script, method, argument);
        }

        // A script's exception is logged and the frame goes on, as in Unity.
        internal static object Call(MonoBehaviour script, MethodInfo method, object argument)
        {
            try
            {
                object[] arguments = method.GetParameters().Length == 0 ? null : new[] { argument };
                return method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        private static void RunStart(MonoBehaviour script)
        {
            script.m_Started = true;
            // A Start declared as IEnumerator only builds an enumerator here, and it is dropped,
            // so none of its body runs; Unity starts such a Start as a coroutine.
            Call(script, "Start", null);
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            GameObject go = owner.m_GameObject;
            if (owner.m_Destroyed || ReferenceEquals(go, null) || go.m_IsAsset || go.m_Destroyed || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(owner, routine, methodName);
            s_Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName, IEnumerator routine)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (!ReferenceEquals(co.m_Owner, owner)) continue;
                if (methodName != null && co.m_MethodName != methodName) continue;
                if (routine != null && !ReferenceEquals(co.m_Routine, routine)) continue;
                co.m_Done = true;
            }
        }

        // Runs until the next yield; a yielded IEnumerator runs inside, to its end.
        private static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.m_Done = true;
                    return;
                }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) Finish(co);
                    continue;
                }
                object current = top.Current;
                IEnumerator nested = current as IEnumerator;
                if (nested != null)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = current;
                co.m_YieldFrame = Time.s_FrameCount;
                WaitForSeconds wait = current as WaitForSeconds;
                if (wait != null) co.m_ResumeAt = Time.s_Time + wait.m_Seconds;
                return;
            }
        }

        // Those waiting for it go on at once.
        private static void Finish(Coroutine co)
        {
            co.m_Done = true;
            foreach (Coroutine waiting in s_Coroutines.ToArray())
            {
                if (ReferenceEquals(waiting.m_Wait, co) && !waiting.m_Done && IsReady(waiting)) Step(waiting);
            }
        }

        private static bool IsReady(Coroutine co)
        {
            object wait = co.m_Wait;
            if (wait is WaitForEndOfFrame) return true;
            if (Time.s_FrameCount <= co.m_YieldFrame) return false;
            if (wait is WaitForSeconds) return Time.s_Time + TimeEpsilon >= co.m_ResumeAt;
            if (wait is Coroutine) return ((Coroutine)wait).m_Done;
            if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
            if (wait is WWW) return ((WWW)wait).isDone;
            return true;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done || (co.m_Wait is WaitForEndOfFrame) != endOfFrame) continue;
                MonoBehaviour owner = co.m_Owner;
                if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
                {
                    co.m_Done = true;
                    continue;
                }
                if (IsReady(co)) Step(co);
            }
        }

        // ---- Invoke

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time)
        {
            MethodInfo method = FindMethod(owner.GetType(), methodName);
            if (method == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            s_Invokes.Add(new PendingInvoke { Owner = owner, Method = method, At = Time.s_Time + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string methodName)
        {
            foreach (PendingInvoke invoke in s_Invokes)
            {
                if (ReferenceEquals(invoke.Owner, owner) && invoke.Method.Name == methodName) invoke.Done = true;
            }
        }

        private static void RunInvokes()
        {
            foreach (PendingInvoke invoke in s_Invokes.ToArray())
            {
                if (invoke.Done || Time.s_Time + TimeEpsilon < invoke.At) continue;
                invoke.Done = true;
                if (!invoke.Owner.m_Destroyed) Call(invoke.Owner, invoke.Method, null);
            }
        }
    }
}
