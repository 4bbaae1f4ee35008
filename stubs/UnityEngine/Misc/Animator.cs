// Stand-in for Unity's UnityEngine.Animator and RuntimeAnimatorController (the engine is not on
// this machine). Nothing is animated; the animator keeps its parameters and the state it was
// told to play.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }

    public class Animator : Behaviour
    {
        private Dictionary<int, object> m_Parameters;
        private int m_StateHash;
        private float m_NormalizedTime;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }

        // A stable hash of the name (CRC-32), so a name and its hash address the same entry.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (char ch in name)
            {
                crc ^= (byte)ch;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            m_StateHash = stateNameHash;
            m_NormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        public void StopPlayback() { }

        public void SetBool(string name, bool value) { SetParameter(StringToHash(name), value); }
        public void SetBool(int id, bool value) { SetParameter(id, value); }
        public void SetInteger(int id, int value) { SetParameter(id, value); }
        public void SetTrigger(int id) { SetParameter(id, true); }
        public void ResetTrigger(int id) { SetParameter(id, false); }

        private void SetParameter(int id, object value)
        {
            if (m_Parameters == null) m_Parameters = new Dictionary<int, object>();
            m_Parameters[id] = value;
        }
    }
}
