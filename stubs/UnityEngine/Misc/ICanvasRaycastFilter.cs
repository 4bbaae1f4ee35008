// Stand-in for Unity's UnityEngine.ICanvasRaycastFilter (the engine is not on this machine).
namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}
