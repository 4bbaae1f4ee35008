// Stand-in for Unity's UnityEngine.Object (the engine is not on this machine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name = "";
        internal bool m_Destroyed;
        internal bool m_Destroying;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value; }

        // A destroyed object compares equal to null, as Unity's objects do.
        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (ReferenceEquals(o, null) && other != null) return false;
            return this == o;
        }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // At the end of the frame.
        public static void Destroy(Object obj) { EngineLoop.MarkForDestroy(obj); }

        public static void DestroyImmediate(Object obj) { EngineLoop.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target) { EngineLoop.KeepOnLoad(target); }

        public static Object Instantiate(Object original) { return EngineLoop.Clone(original, null, null); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return EngineLoop.Clone(original, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)EngineLoop.Clone(original, null, null); }

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = EngineLoop.FindObjects(type, true);
            return found.Length > 0 ? found[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object[] FindObjectsOfType(Type type) { return EngineLoop.FindObjects(type, false); }

        internal Object CloneAsset() { return (Object)MemberwiseClone(); }
    }
}
