// Stand-in for Unity's UnityEngine.Sprite (the engine is not on this machine). A sprite is a
// rectangle of a texture with a pivot; a blank one (as Resources.Load makes) has a blank texture.
namespace UnityEngine
{
    public class Sprite : Object
    {
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        private float m_PixelsPerUnit = 100f;

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public Sprite()
        {
            texture = new Texture2D();
        }

        // The pivot is given in 0..1 of the rectangle, as in Unity.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            var sprite = new Sprite { rect = rect, m_Pivot = pivot, m_PixelsPerUnit = pixelsPerUnit };
            sprite.texture = texture;
            return sprite;
        }

        // In local units around the pivot.
        public Bounds bounds
        {
            get
            {
                float w = rect.width / m_PixelsPerUnit, h = rect.height / m_PixelsPerUnit;
                return new Bounds(new Vector3((0.5f - m_Pivot.x) * w, (0.5f - m_Pivot.y) * h, 0f), new Vector3(w, h, 0f));
            }
        }
    }
}
