// Stand-in for Unity's UnityEngine.Renderer, MeshRenderer and SpriteRenderer (the engine is not
// on this machine). Nothing is drawn; renderers keep their settings.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private static readonly List<string> s_SortingLayers = new List<string> { "Default" };
        private Material m_Material;

        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }

        // Layer ids number the layer names in the order they were first used; "Default" is 0.
        public int sortingLayerID
        {
            get
            {
                int id = s_SortingLayers.IndexOf(sortingLayerName);
                if (id < 0) { id = s_SortingLayers.Count; s_SortingLayers.Add(sortingLayerName); }
                return id;
            }
            set { sortingLayerName = value >= 0 && value < s_SortingLayers.Count ? s_SortingLayers[value] : "Default"; }
        }

        // The material the scene would have given is made blank when first asked for.
        public Material sharedMaterial
        {
            get { return m_Material ?? (m_Material = new Material()); }
        }

        public Material material { get { return sharedMaterial; } }

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        // The sprite's box placed and scaled by the transform (rotation is not applied).
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Vector3 p = transform.position, s = transform.lossyScale;
                Bounds b = sprite.bounds;
                Vector3 c = b.center, z = b.size;
                return new Bounds(new Vector3(p.x + c.x * s.x, p.y + c.y * s.y, p.z + c.z * s.z),
                    new Vector3(System.Math.Abs(z.x * s.x), System.Math.Abs(z.y * s.y), System.Math.Abs(z.z * s.z)));
            }
        }
    }
}
