// Stand-in for Unity's UnityEngine.MonoBehaviour (the engine is not on this machine). The engine
// loop (EngineLoop) calls its Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_OnEnableCalled;
        internal bool m_Started;

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            System.Reflection.MethodInfo method = EngineLoop.FindMethod(GetType(), methodName);
            IEnumerator routine = method != null ? EngineLoop.Call(this, method, null) as IEnumerator : null;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine, methodName);
        }

        // Only a coroutine started by that name, as in Unity.
        public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(this, methodName, null); }

        public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, null, routine); }

        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, null, null); }

        public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time); }

        public void CancelInvoke(string methodName) { EngineLoop.CancelInvoke(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
