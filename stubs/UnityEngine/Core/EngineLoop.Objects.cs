// The engine loop of the Unity stand-in: objects, components, their messages and destruction.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        internal static void Register(GameObject go)
        {
            (go.m_IsAsset ? s_Assets : s_Objects).Add(go);
        }

        internal static Component CreateComponent(GameObject go, Type type)
        {
            GameObject saved = s_ConstructingFor;
            s_ConstructingFor = go;
            Component component;
            try
            {
                component = (Component)Activator.CreateInstance(type, true);
            }
            finally
            {
                s_ConstructingFor = saved;
            }
            component.m_GameObject = go;
            go.m_Components.Add(component);
            MonoBehaviour script = component as MonoBehaviour;
            if (!ReferenceEquals(script, null) && !go.m_IsAsset) s_Scripts.Add(script);
            return component;
        }

        private static bool IsLive(MonoBehaviour script) { return !script.m_Destroyed && script.m_OnEnableCalled; }

        private static bool IsAwakeAndActive(MonoBehaviour script)
        {
            return !script.m_Destroyed && script.m_Awoken && script.m_GameObject.activeInHierarchy;
        }

        // Brings a script's messages in line with its state: Awake once its object is active,
        // OnEnable/OnDisable as it becomes live or not.
        internal static void SyncBehaviour(MonoBehaviour script)
        {
            GameObject go = script.m_GameObject;
            if (s_Deferred > 0 || script.m_Destroyed || script.m_Destroying || ReferenceEquals(go, null) || go.m_IsAsset) return;
            if (!script.m_Awoken)
            {
                if (!go.activeInHierarchy) return;
                script.m_Awoken = true;
                Call(script, "Awake", null);
            }
            bool live = !script.m_Destroyed && !script.m_Destroying && !go.m_Destroying && script.m_Enabled && go.activeInHierarchy;
            if (live && !script.m_OnEnableCalled)
            {
                script.m_OnEnableCalled = true;
                Call(script, "OnEnable", null);
            }
            else if (!live && script.m_OnEnableCalled)
            {
                script.m_OnEnableCalled = false;
                Call(script, "OnDisable", null);
            }
            if (!go.activeInHierarchy) StopCoroutines(script, null, null);
        }

        internal static void SyncTree(GameObject go)
        {
            if (s_Deferred > 0 || go.m_IsAsset || go.m_Destroyed) return;
            foreach (Component component in go.m_Components.ToArray())
            {
                MonoBehaviour script = component as MonoBehaviour;
                if (!ReferenceEquals(script, null)) SyncBehaviour(script);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) SyncTree(child.m_GameObject);
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null) && target is Component) go = ((Component)target).m_GameObject;
            if (ReferenceEquals(go, null) || go.m_IsAsset) return;
            // The flag is set even when the object has a parent. Unity logs this same warning but
            // does not keep such a child object across scene loads.
            go.m_DontDestroyOnLoad = true;
            if (!ReferenceEquals(go.m_Transform.m_Parent, null))
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            }
        }

        internal static Object[] FindObjects(Type type, bool firstOnly)
        {
            var found = new List<Object>();
            foreach (GameObject go in s_Objects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component component in go.m_Components)
                {
                    if (type.IsInstanceOfType(component)) found.Add(component);
                }
                if (firstOnly && found.Count > 0) break;
            }
            return found.ToArray();
        }

        // ---- destruction

        internal static void MarkForDestroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed || s_ToDestroy.Contains(obj)) return;
            s_ToDestroy.Add(obj);
        }

        private static void DestroyMarked()
        {
            while (s_ToDestroy.Count > 0)
            {
                Object[] marked = s_ToDestroy.ToArray();
                s_ToDestroy.Clear();
                foreach (Object obj in marked) DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed || obj.m_Destroying) return;
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (!ReferenceEquals(go, null)) DestroyGameObject(go);
            else if (component is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (!ReferenceEquals(component, null)) DestroyComponent(component);
            else obj.m_Destroyed = true;
        }

        // OnDisable through the hierarchy, then OnDestroy on what had woken, then gone.
        private static void DestroyGameObject(GameObject root)
        {
            var all = new List<GameObject>();
            Collect(root, all);
            foreach (GameObject go in all) go.m_Destroying = true;
            foreach (GameObject go in all)
            {
                foreach (Component component in go.m_Components.ToArray())
                {
                    MonoBehaviour script = component as MonoBehaviour;
                    if (!ReferenceEquals(script, null) && script.m_OnEnableCalled)
                    {
                        script.m_OnEnableCalled = false;
                        Call(script, "OnDisable", null);
                    }
                }
            }
            foreach (GameObject go in all)
            {
                foreach (Component component in go.m_Components.ToArray())
                {
                    MonoBehaviour script = component as MonoBehaviour;
                    if (!ReferenceEquals(script, null) && script.m_Awoken && !script.m_Destroyed) Call(script, "OnDestroy", null);
                }
            }
            Transform parent = root.m_Transform.m_Parent;
            if (!ReferenceEquals(parent, null)) parent.m_Children.Remove(root.m_Transform);
            foreach (GameObject go in all) MarkDestroyed(go);
        }

        private static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.m_Transform.m_Children) Collect(child.m_GameObject, all);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component component in go.m_Components)
            {
                component.m_Destroyed = true;
                MonoBehaviour script = component as MonoBehaviour;
                if (!ReferenceEquals(script, null)) StopScript(script);
            }
        }

        private static void DestroyComponent(Component component)
        {
            component.m_Destroying = true;
            MonoBehaviour script = component as MonoBehaviour;
            if (!ReferenceEquals(script, null))
            {
                if (script.m_OnEnableCalled)
                {
                    script.m_OnEnableCalled = false;
                    Call(script, "OnDisable", null);
                }
                if (script.m_Awoken) Call(script, "OnDestroy", null);
                StopScript(script);
            }
            component.m_GameObject.m_Components.Remove(component);
            component.m_Destroyed = true;
        }

        private static void StopScript(MonoBehaviour script)
        {
            StopCoroutines(script, null, null);
            foreach (PendingInvoke invoke in s_Invokes)
            {
                if (ReferenceEquals(invoke.Owner, script)) invoke.Done = true;
            }
        }

        private static void Compact()
        {
            s_Objects.RemoveAll(go => go.m_Destroyed);
            s_Assets.RemoveAll(go => go.m_Destroyed);
            s_Scripts.RemoveAll(script => script.m_Destroyed);
            s_Coroutines.RemoveAll(co => co.m_Done);
            s_Invokes.RemoveAll(invoke => invoke.Done);
        }

        // ---- serialized references

        // Fields Unity would serialize (public, or [SerializeField]) of a GameObject or Component
        // type that are null get a blank child named after the field, carrying that component.
        internal static void FillSerializedFields(Component component)
        {
            // In Unity, a GameObject or Component reference that the inspector never set stays
            // null. Here a script that tests such a field for null finds an object instead, and
            // the added children appear under the script's object in the hierarchy.
            Type type = component.GetType();
            if (!s_Filling.Add(type)) return;
            try
            {
                for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(Declared))
                    {
                        if (!IsSerialized(field) || !ReferenceEquals(field.GetValue(component), null)) continue;
                        Type fieldType = field.FieldType;
                        if (fieldType == typeof(GameObject))
                        {
                            field.SetValue(component, NewChild(component, field.Name));
                        }
                        else if (IsFillable(fieldType))
                        {
                            GameObject child = NewChild(component, field.Name);
                            field.SetValue(component, typeof(Transform).IsAssignableFrom(fieldType) ? child.transform : child.AddComponent(fieldType));
                        }
                        else if (fieldType.IsArray && fieldType.GetArrayRank() == 1)
                        {
                            // Serialized arrays and lists are empty, never null.
                            field.SetValue(component, Array.CreateInstance(fieldType.GetElementType(), 0));
                        }
                        else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>))
                        {
                            field.SetValue(component, Activator.CreateInstance(fieldType));
                        }
                        else if (IsSerializableClass(fieldType))
                        {
                            // Unity never leaves a serialized [Serializable] class (an event, say) null.
                            field.SetValue(component, Activator.CreateInstance(fieldType, true));
                        }
                    }
                }
            }
            finally
            {
                s_Filling.Remove(type);
            }
        }

        private static bool IsSerialized(FieldInfo field)
        {
            if (field.IsStatic || field.IsInitOnly || field.IsLiteral) return false;
            return field.IsPublic ? !field.IsDefined(typeof(NonSerializedAttribute), false) : field.IsDefined(typeof(SerializeField), false);
        }

        private static bool IsFillable(Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.ContainsGenericParameters) return false;
            if (type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return false;
            if (s_Filling.Contains(type)) return false;
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition().Name == "SingletonGameObject`1") return false;
            }
            return true;
        }

        private static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && !typeof(Object).IsAssignableFrom(type)
                && type.IsDefined(typeof(SerializableAttribute), false) && !type.FullName.StartsWith("System.", StringComparison.Ordinal)
                && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        private static GameObject NewChild(Component owner, string name)
        {
            var child = new GameObject(name);
            child.m_Transform.SetParent(owner.m_GameObject.m_Transform, false);
            return child;
        }
    }
}
