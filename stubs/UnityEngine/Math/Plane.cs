// Stand-in for Unity's UnityEngine.Plane (the engine is not on this machine).
namespace UnityEngine
{
    // Points p on the plane satisfy Dot(normal, p) + distance == 0; the normal faces the inside.
    public struct Plane
    {
        internal Vector3 m_Normal;
        internal float m_Distance;

        internal Plane(Vector3 normal, float distance)
        {
            m_Normal = normal;
            m_Distance = distance;
        }
    }
}
