// Stand-in for Unity's UnityEngine.Collider2D and BoxCollider2D (the engine is not on this
// machine). There is no physics; a collider only answers whether a world point lies inside it.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        internal virtual bool ContainsPoint(Vector2 point) { return false; }
    }

    // An axis-aligned box centred on the object's position plus offset, scaled by its world scale.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
        public Vector2 offset { get; set; }

        internal override bool ContainsPoint(Vector2 point)
        {
            Vector3 p = transform.position, s = transform.lossyScale;
            float cx = p.x + offset.x * s.x, cy = p.y + offset.y * s.y;
            float hw = System.Math.Abs(size.x * s.x) / 2f, hh = System.Math.Abs(size.y * s.y) / 2f;
            return point.x >= cx - hw && point.x <= cx + hw && point.y >= cy - hh && point.y <= cy + hh;
        }
    }
}
