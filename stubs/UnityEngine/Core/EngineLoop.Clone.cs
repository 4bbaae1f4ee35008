// The engine loop of the Unity stand-in: Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if (ReferenceEquals(source, null) && original is Component) source = ((Component)original).m_GameObject;
            if (ReferenceEquals(source, null))
            {
                Object copy = original.CloneAsset();
                copy.m_Destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            s_Deferred++;
            try
            {
                root = CopyHierarchy(source, null, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
                }
                root.name = source.name + "(Clone)";
                Transform from = source.m_Transform, to = root.m_Transform;
                to.localScale = from.lossyScale;
                to.rotation = rotation ?? from.rotation;
                to.position = position ?? from.position;
            }
            finally
            {
                s_Deferred--;
            }
            SyncTree(root);
            return original is GameObject ? root : map[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            copy.tag = source.tag;
            copy.isStatic = source.isStatic;
            map[source] = copy;
            map[source.m_Transform] = copy.m_Transform;
            if (!ReferenceEquals(parent, null))
            {
                copy.m_Transform.m_Parent = parent;
                parent.m_Children.Add(copy.m_Transform);
            }
            copy.m_Transform.CopyFrom(source.m_Transform);
            foreach (Component component in source.m_Components)
            {
                if (component is Transform) continue;
                Component made = CreateComponent(copy, component.GetType());
                Behaviour behaviour = component as Behaviour;
                if (!ReferenceEquals(behaviour, null)) ((Behaviour)made).m_Enabled = behaviour.m_Enabled;
                map[component] = made;
            }
            foreach (Transform child in source.m_Transform.m_Children) CopyHierarchy(child.m_GameObject, copy.m_Transform, map);
            return copy;
        }

        // Every instance field below the engine's base classes; references into the copied
        // hierarchy point into the copy.
        private static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo field in t.GetFields(Declared))
                {
                    object value;
                    // For the game's own types, this copies every value-type, string and
                    // Object-reference field, including private ones without [SerializeField], and
                    // does the same inside copied [Serializable] classes. Unity's Instantiate
                    // carries over only serialized fields and leaves the others at the new
                    // object's initial values.
                    if (TryCopyValue(field.GetValue(source), engine, 0, map, out value)) field.SetValue(target, value);
                }
            }
        }

        // False when the copy keeps its own value: delegates, events, and (for the game's fields)
        // what Unity does not serialize. Lists and arrays are new; [Serializable] classes are copied deep.
        private static bool TryCopyValue(object value, bool engine, int depth, Dictionary<Object, Object> map, out object result)
        {
            result = value;
            if (value == null) return true;
            Object reference = value as Object;
            if (!ReferenceEquals(reference, null))
            {
                Object mapped;
                if (map.TryGetValue(reference, out mapped)) result = mapped;
                return true;
            }
            Type type = value.GetType();
            if (type.IsValueType || value is string) return true;
            if (IsUnityEvent(type))
            {
                // The inspector's (persistent) listeners come along, aimed at the copy.
                result = ((UnityEngine.Events.UnityEventBase)value).CopyPersistent(target =>
                {
                    Object mapped;
                    return target is Object && map.TryGetValue((Object)target, out mapped) ? mapped : target;
                });
                return true;
            }
            if (value is Delegate) return false;
            Array array = value as Array;
            if (array != null)
            {
                if (array.Rank != 1) return engine;
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object item;
                    copy.SetValue(TryCopyValue(array.GetValue(i), engine, depth + 1, map, out item) ? item : array.GetValue(i), i);
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object element in (IList)value)
                {
                    object item;
                    copy.Add(TryCopyValue(element, engine, depth + 1, map, out item) ? item : element);
                }
                result = copy;
                return true;
            }
            if (depth < 7 && type.IsDefined(typeof(SerializableAttribute), false) && !type.FullName.StartsWith("System.", StringComparison.Ordinal))
            {
                object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true)
                    : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(Declared))
                    {
                        object item;
                        if (TryCopyValue(field.GetValue(value), engine, depth + 1, map, out item)) field.SetValue(copy, item);
                    }
                }
                result = copy;
                return true;
            }
            return engine;
        }

        private static bool IsUnityEvent(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (t.Name == "UnityEventBase") return true;
            }
            return false;
        }
    }
}
