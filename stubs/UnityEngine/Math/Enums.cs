// Stand-in for Unity's UnityEngine enums FilterMode, HorizontalWrapMode, TextAnchor, RenderMode,
// RenderTextureFormat, TextureFormat and AnimatorUpdateMode (the engine is not on this machine).
namespace UnityEngine
{
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }

    public enum TextAnchor
    {
        UpperLeft = 0, UpperCenter = 1, UpperRight = 2,
        MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5,
        LowerLeft = 6, LowerCenter = 7, LowerRight = 8
    }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public enum RenderTextureFormat { ARGB32 = 0 }

    public enum TextureFormat { RGB24 = 3 }

    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
}
