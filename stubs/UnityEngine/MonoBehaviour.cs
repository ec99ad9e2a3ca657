// Stand-in for Unity's UnityEngine.MonoBehaviour: script messages and coroutines.
using System.Collections;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_EnableSent;   // OnEnable sent and OnDisable not yet

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.StartCoroutine(this, methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.m_Done = true;
        }

        public void StopAllCoroutines()
        {
            Engine.StopAllCoroutines(this);
        }
    }
}
