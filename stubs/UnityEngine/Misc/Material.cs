// Stand-in for Unity's UnityEngine.Material and Shader (the engine is not on this machine).
// Nothing is drawn: shader settings are taken and dropped; the main texture is kept.
namespace UnityEngine
{
    public class Shader : Object
    {
    }

    public class Material : Object
    {
        private Shader m_Shader;

        public Material() { }
        public Material(Shader shader) { m_Shader = shader; }

        public Texture mainTexture { get; set; }

        public void SetFloat(string name, float value) { }
        public void SetVector(string name, Vector4 value) { }
        public void SetTexture(string name, Texture value) { }
        public void EnableKeyword(string keyword) { }
        public void DisableKeyword(string keyword) { }
        public bool SetPass(int pass) { return true; }
    }
}
