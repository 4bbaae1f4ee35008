// Stand-in for Unity's UnityEngine.Animation, AnimationState and AnimationClip (the engine is not
// on this machine). Nothing is animated; the component keeps what it was told.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
    }

    public class AnimationState
    {
        public float time { get; set; }
        public float speed { get; set; }
        public float length { get { return 0f; } }

        internal AnimationState() { speed = 1f; }
    }

    public class Animation : Behaviour
    {
        private AnimationClip m_Clip;
        private Dictionary<string, AnimationState> m_States;

        public bool isPlaying { get; private set; }

        // The clip and the states the scene would hold are made blank when first asked for.
        public AnimationClip clip
        {
            get { return m_Clip ?? (m_Clip = new AnimationClip()); }
        }

        public AnimationState this[string name]
        {
            get
            {
                if (m_States == null) m_States = new Dictionary<string, AnimationState>();
                AnimationState state;
                if (!m_States.TryGetValue(name, out state)) m_States[name] = state = new AnimationState();
                return state;
            }
        }

        public bool Play() { return Play(clip.name); }

        public bool Play(string animation)
        {
            isPlaying = true;
            return true;
        }

        public void Rewind() { if (m_States != null) foreach (AnimationState s in m_States.Values) s.time = 0f; }

        public void Rewind(string name) { this[name].time = 0f; }
    }
}
