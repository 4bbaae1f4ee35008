// Stand-in for Unity's UnityEngine.AndroidJavaObject and AndroidJavaClass (the engine is not on
// this machine). There is no Android device: calls reach nothing and answer empty.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal AndroidJavaObject() { }

        public AndroidJavaObject(string className, params object[] args) { }

        public void Call(string methodName, params object[] args) { }

        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Empty<ReturnType>(); }

        public FieldType GetStatic<FieldType>(string fieldName) { return Empty<FieldType>(); }

        public void Dispose() { }

        // An empty AndroidJavaObject for object results, else the type's default value.
        private static T Empty<T>()
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject();
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
