// Stand-in for Unity's UnityEngine.GUILayout and GUILayoutOption (the engine is not on this
// machine). No immediate-mode GUI is drawn; the options keep their sizes.
namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal readonly bool m_IsWidth;
        internal readonly float m_Value;

        internal GUILayoutOption(bool isWidth, float value) { m_IsWidth = isWidth; m_Value = value; }
    }

    public class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(true, width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(false, height); }
    }
}
