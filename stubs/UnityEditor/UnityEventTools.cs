// Stand-in for Unity's UnityEditor.Events.UnityEventTools: how a scene's author sets a persistent call
// (the host builds its scenes with it); Instantiate gives a copy the call on the copy of its target.
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
        {
            unityEvent.m_PersistentCalls.Add(call);
        }

        public static void AddVoidPersistentListener(UnityEventBase unityEvent, UnityAction call)
        {
            unityEvent.m_PersistentCalls.Add(call);
        }
    }
}
