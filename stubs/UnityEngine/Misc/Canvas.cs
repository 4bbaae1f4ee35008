// Stand-in for Unity's UnityEngine.Canvas (the engine is not on this machine). Nothing is drawn.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Camera worldCamera { get; set; }
    }
}
