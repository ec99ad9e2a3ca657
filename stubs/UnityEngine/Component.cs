// Stand-in for Unity's UnityEngine.Component: a part of a GameObject.
using System;

namespace UnityEngine
{
    public partial class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }

        public Transform transform { get { return m_GameObject == null ? null : m_GameObject.m_Transform; } }

        internal override string GetNameInternal()
        {
            return m_GameObject == null ? base.GetNameInternal() : m_GameObject.name;
        }

        internal override void SetNameInternal(string value)
        {
            if (m_GameObject == null) base.SetNameInternal(value);
            else m_GameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_GameObject.GetComponent(type);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy) continue;
                var c = t.m_GameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }
    }
}
