using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// One scene the host can build (one file per scene in Scenes/; every subclass is found by
    /// reflection). Build creates the scene's root objects the way a scene file would: Root makes
    /// an inactive root, Add puts a component on it, lets the scene set references, then fills the
    /// rest with placeholders; Activate wakes the roots in order (Awake, OnEnable), after which the
    /// frame runner starts them.
    /// </summary>
    public abstract partial class HostScene
    {
        public abstract string Name { get; }

        public abstract void Build();

        private readonly List<GameObject> _roots = new List<GameObject>();

        /// <summary>A new root object, inactive until Activate.</summary>
        protected GameObject Root(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            _roots.Add(go);
            return go;
        }

        /// <summary>A new child object (active; it wakes with its root).</summary>
        protected static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>A new child object, inactive.</summary>
        protected static GameObject Hidden(GameObject parent, string name)
        {
            var go = Child(parent, name);
            go.SetActive(false);
            return go;
        }

        /// <summary>Adds the component, runs setup (the scene's own references), then fills the fields still empty.</summary>
        protected static T Add<T>(GameObject go, Action<T> setup = null) where T : Component
        {
            var component = go.AddComponent<T>();
            setup?.Invoke(component);
            Placeholders.Fill(component);
            return component;
        }

        /// <summary>The roots made so far, in order.</summary>
        protected IReadOnlyList<GameObject> Roots => _roots;

        /// <summary>Activates every root made by Root, in the order they were made.</summary>
        protected void Activate()
        {
            foreach (var root in _roots.ToList()) root.SetActive(true);
            _roots.Clear();
        }
    }

    /// <summary>
    /// An animation clip's event, as a scene's animator plays it: once the animator's bool parameter
    /// is set, the clip plays through (on a later frame) and its event runs, once each time it is set.
    /// </summary>
    public class ClipEvent : MonoBehaviour
    {
        public Animator Animator;
        public string Parameter;
        public Action Event;
        private bool _played;

        private void Update()
        {
            bool set = Animator.GetBool(Parameter);
            if (set && !_played) Event();
            _played = set;
        }
    }

    /// <summary>The scenes the host knows, by name; SceneManager.SceneBuilder calls Build.</summary>
    public static class SceneRegistry
    {
        private static readonly Dictionary<string, Type> Scenes = typeof(HostScene).Assembly.GetTypes()
            .Where(t => t.IsSubclassOf(typeof(HostScene)) && !t.IsAbstract)
            .ToDictionary(t => ((HostScene)Activator.CreateInstance(t)).Name, t => t);

        public static IEnumerable<string> Names => Scenes.Keys.OrderBy(n => n);

        public static bool Has(string name) => Scenes.ContainsKey(name);

        public static void Build(string name)
        {
            Type scene;
            if (!Scenes.TryGetValue(name, out scene))
            {
                Debug.LogError("host: no scene named '" + name + "'; it loads empty");
                return;
            }
            ((HostScene)Activator.CreateInstance(scene)).Build();
        }
    }
}
