// Stand-in for Unity's UnityEngine.Rect (the engine is not on this machine).
namespace UnityEngine
{
    public struct Rect
    {
        private float m_XMin;
        private float m_YMin;
        private float m_Width;
        private float m_Height;

        public Rect(float x, float y, float width, float height)
        {
            m_XMin = x; m_YMin = y; m_Width = width; m_Height = height;
        }

        public float width { get { return m_Width; } }
        public float height { get { return m_Height; } }
        public Vector2 min { get { return new Vector2(m_XMin, m_YMin); } }
        public Vector2 size { get { return new Vector2(m_Width, m_Height); } }
        public Vector2 center { get { return new Vector2(m_XMin + m_Width / 2f, m_YMin + m_Height / 2f); } }

        public void Set(float x, float y, float width, float height)
        {
            m_XMin = x; m_YMin = y; m_Width = width; m_Height = height;
        }

        // The lower edges are inside and the upper edges outside, as in Unity.
        public bool Contains(Vector3 point)
        {
            return point.x >= m_XMin && point.x < m_XMin + m_Width
                && point.y >= m_YMin && point.y < m_YMin + m_Height;
        }
    }
}
