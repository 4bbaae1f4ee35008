// Stand-in for Unity's UnityEngine.Physics2D (the engine is not on this machine): point tests
// against the enabled colliders of active objects.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            var hits = new List<Collider2D>();
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider2D)))
            {
                Collider2D c = (Collider2D)o;
                if (c.enabled && c.gameObject.activeInHierarchy && c.ContainsPoint(point)) hits.Add(c);
            }
            return hits.ToArray();
        }
    }
}
