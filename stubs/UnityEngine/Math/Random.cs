// Stand-in for Unity's UnityEngine.Random (the engine is not on this machine).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        public static void InitState(int seed) { s_Random = new System.Random(seed); }

        // 0 to 1, both ends included, as in Unity.
        public static float value { get { return s_Random.Next(0, 16777217) / 16777216f; } }

        // Float bounds: both ends included.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        // Int bounds: max excluded; when max < min the result lies in (max, min].
        public static int Range(int min, int max)
        {
            if (min < max) return s_Random.Next(min, max);
            if (min > max) return s_Random.Next(max + 1, min + 1);
            return min;
        }
    }
}
