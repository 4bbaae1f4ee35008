// Stand-in for Unity's UnityEngine.Font (the engine is not on this machine).
namespace UnityEngine
{
    public class Font : Object
    {
    }
}
