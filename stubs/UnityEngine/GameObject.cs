// Stand-in for Unity's UnityEngine.GameObject: component registry, active state, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;          // a loaded prefab: not in the scene, gets no messages
        internal bool m_DontDestroyOnLoad;
        private string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            if (components != null)
                foreach (var t in components)
                    if (t != null && !typeof(Transform).IsAssignableFrom(t))
                        AddComponent(t);
        }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name ?? "";
            m_IsAsset = isAsset;
            // Every object made here gets a RectTransform as its transform, unlike Unity, where a
            // new GameObject gets a plain Transform unless it is made for UI.
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!isAsset) Engine.RegisterGameObject(this);
        }

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return m_Transform; } }

        public string tag
        {
            get { return m_Tag; }
            set { m_Tag = value ?? "Untagged"; }
        }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!IsAlive || !m_ActiveSelf) return false;
                var p = m_Transform.m_Parent;
                return p == null ? true : p.m_GameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || !IsAlive) return;
            Engine.ChangeActive(this, () => m_ActiveSelf = value);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Engine.AddComponent(this, componentType, true);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (type.IsInstanceOfType(c) && c.IsAlive) return c;
            return null;
        }

        public T GetComponentInParent<T>()
        {
            return m_Transform.GetComponentInParent<T>();
        }

        public static GameObject Find(string name)
        {
            return Engine.FindGameObject(name);
        }
    }
}
