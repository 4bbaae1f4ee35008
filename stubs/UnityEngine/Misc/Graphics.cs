// Stand-in for Unity's UnityEngine.Graphics and GL (the engine is not on this machine). Nothing is
// drawn.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
        public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix) { }
        public static void SetRenderTarget(RenderTexture rt) { }
    }

    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }
}
