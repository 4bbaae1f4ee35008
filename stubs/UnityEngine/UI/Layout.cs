// Stand-in for Unity's UnityEngine.UI layout and canvas components (the engine is not on this
// machine). They keep their settings; no layout is computed and nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
    }

    public class GraphicRaycaster : UIBehaviour
    {
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public TextAnchor childAlignment { get; set; }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft = 0, UpperRight = 1, LowerLeft = 2, LowerRight = 3 }
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        public Corner startCorner { get; set; }
        public Axis startAxis { get; set; }
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; }
        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;
    }
}
