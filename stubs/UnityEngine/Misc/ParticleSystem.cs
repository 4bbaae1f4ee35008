// Stand-in for Unity's UnityEngine.ParticleSystem (the engine is not on this machine). No
// particles are made; the system keeps whether it plays.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play(bool withChildren = true) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
