// Stand-in for Unity's UnityEngine.Vector4 (the engine is not on this machine).
namespace UnityEngine
{
    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;
    }
}
