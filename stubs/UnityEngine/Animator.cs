// Stand-in for Unity's UnityEngine.Animator, AnimatorStateInfo and Animation: states end at once, parameters are remembered.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        private string m_State = "";

        public void Play(string stateName)
        {
            m_State = stateName ?? "";
        }

        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool v;
            return m_Bools.TryGetValue(name, out v) && v;
        }

        public void SetInteger(string name, int value)
        {
            m_Ints[name] = value;
        }

        /// <summary>
        /// The layer index is ignored here; Unity reports the state of the given layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(m_State);
        }
    }

    // The current state has played through: normalizedTime is past both 1 and the clip length.
    public partial struct AnimatorStateInfo
    {
        private readonly string m_Name;

        internal AnimatorStateInfo(string name)
        {
            m_Name = name;
        }

        public bool IsName(string name)
        {
            // Only an exact match counts, unlike Unity, which also accepts the layer-qualified
            // name.
            return name == m_Name;
        }

        public float length { get { return 0f; } }

        public float normalizedTime { get { return 1f; } }
    }

    public partial class Animation : Behaviour
    {
    }
}
