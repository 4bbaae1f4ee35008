// Stand-in for Unity's UnityEngine.GeometryUtility (the engine is not on this machine).
namespace UnityEngine
{
    public static class GeometryUtility
    {
        // The camera looks along +z without rotation, with an orthographic view volume: left, right,
        // bottom, top, near, far, in Unity's order.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Vector3 c = camera.transform.position;
            float halfHeight = camera.orthographicSize;
            float halfWidth = halfHeight * camera.aspect;
            return new[]
            {
                new Plane(new Vector3(1f, 0f, 0f), -(c.x - halfWidth)),
                new Plane(new Vector3(-1f, 0f, 0f), c.x + halfWidth),
                new Plane(new Vector3(0f, 1f, 0f), -(c.y - halfHeight)),
                new Plane(new Vector3(0f, -1f, 0f), c.y + halfHeight),
                new Plane(new Vector3(0f, 0f, 1f), -(c.z + Camera.NearClip)),
                new Plane(new Vector3(0f, 0f, -1f), c.z + Camera.FarClip)
            };
        }

        // False once the box lies wholly behind any one plane.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 c = bounds.center, e = bounds.extents;
            foreach (Plane p in planes)
            {
                Vector3 n = p.m_Normal;
                float reach = System.Math.Abs(n.x) * e.x + System.Math.Abs(n.y) * e.y + System.Math.Abs(n.z) * e.z;
                if (n.x * c.x + n.y * c.y + n.z * c.z + p.m_Distance + reach < 0f) return false;
            }
            return true;
        }
    }
}
