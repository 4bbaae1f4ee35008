// Stand-in for Unity's UnityEngine.Mesh and MeshFilter (the engine is not on this machine).
namespace UnityEngine
{
    public class Mesh : Object
    {
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        // As in Unity, asking for the mesh makes one when there is none.
        public Mesh mesh
        {
            get { return sharedMesh ?? (sharedMesh = new Mesh()); }
        }
    }
}
