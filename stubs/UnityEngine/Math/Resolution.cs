// Stand-in for Unity's UnityEngine.Resolution (the engine is not on this machine).
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }
}
