// Stand-in for Unity's UnityEngine.QualitySettings (the engine is not on this machine). The level
// is kept; nothing is rendered differently.
namespace UnityEngine
{
    public static class QualitySettings
    {
        private static int s_Level;

        public static int GetQualityLevel() { return s_Level; }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { s_Level = index; }
    }
}
