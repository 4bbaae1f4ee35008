// Stand-in for Unity's UnityEngine.Camera (the engine is not on this machine). Nothing is drawn;
// the camera maps screen points to the world orthographically around its position, as a 2D
// game's camera does.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal const float NearClip = 0.3f;
        internal const float FarClip = 1000f;

        public float orthographicSize { get; set; } = 5f;

        public float aspect { get { return Screen.width / (float)Screen.height; } }

        // The first active and enabled camera tagged MainCamera, else the first enabled one.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float halfHeight = orthographicSize, halfWidth = halfHeight * aspect;
            return new Vector3(
                c.x + (position.x / Screen.width * 2f - 1f) * halfWidth,
                c.y + (position.y / Screen.height * 2f - 1f) * halfHeight,
                c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float halfHeight = orthographicSize, halfWidth = halfHeight * aspect;
            return new Vector3(
                ((position.x - c.x) / halfWidth + 1f) / 2f * Screen.width,
                ((position.y - c.y) / halfHeight + 1f) / 2f * Screen.height,
                position.z - c.z);
        }
    }
}
