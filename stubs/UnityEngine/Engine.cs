// Stand-in for Unity's native object core (not a Unity API): the live objects, components, active state, Destroy, Find, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static partial class Engine
    {
        private static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Object> s_PendingDestroy = new List<Object>();
        private static bool s_NeedsCompact;

        internal static void RegisterGameObject(GameObject go)
        {
            s_GameObjects.Add(go);
        }

        /// <summary>Alive and not part of a loaded prefab (the prefab or an object under it).</summary>
        private static bool InScene(GameObject go)
        {
            return !ReferenceEquals(go, null) && !go.m_Transform.root.m_GameObject.m_IsAsset && go.IsAlive;
        }

        // ---- components ----

        internal static Component AddComponent(GameObject go, Type type, bool sendMessages)
        {
            if (type == null) throw new ArgumentNullException("componentType");
            if (!go.IsAlive) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent asking for invalid type " + type.FullName);
            if (typeof(Transform).IsAssignableFrom(type))
                return type.IsInstanceOfType(go.m_Transform) ? go.m_Transform : null;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_Type0 != null && go.GetComponent(req.m_Type0) == null)
                    AddComponent(go, req.m_Type0, sendMessages);
            var c = CreateComponent(go, type);
            var mb = c as MonoBehaviour;
            if (mb != null && sendMessages && InScene(go) && go.activeInHierarchy)
                Awaken(mb);
            return c;
        }

        private static Component CreateComponent(GameObject go, Type type)
        {
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
            c.m_GameObject = go;
            go.m_Components.Add(c);
            var mb = c as MonoBehaviour;
            if (mb != null) s_Behaviours.Add(mb);
            return c;
        }

        // ---- active state and enabled ----

        private static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject>();
            AddSubtree(root.m_Transform, list);
            return list;
        }

        private static void AddSubtree(Transform t, List<GameObject> list)
        {
            list.Add(t.m_GameObject);
            foreach (var c in t.m_Children) AddSubtree(c, list);
        }

        /// <summary>Applies a change to activeSelf or to the parent and sends OnEnable/OnDisable/Awake to what it switched.</summary>
        internal static void ChangeActive(GameObject go, Action change)
        {
            var tree = Subtree(go);
            var before = new bool[tree.Count];
            for (int i = 0; i < tree.Count; i++) before[i] = tree[i].activeInHierarchy;
            change();
            if (!InScene(go.m_Transform.root.m_GameObject)) return;
            for (int i = 0; i < tree.Count; i++)
            {
                var g = tree[i];
                if (before[i] && !g.activeInHierarchy) Deactivated(g);
            }
            for (int i = 0; i < tree.Count; i++)
            {
                var g = tree[i];
                if (!before[i] && g.activeInHierarchy) Activated(g);
            }
        }

        private static void Deactivated(GameObject g)
        {
            foreach (var c in g.m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || !mb.IsAlive) continue;
                StopAllCoroutines(mb);
                if (mb.m_EnableSent)
                {
                    mb.m_EnableSent = false;
                    SendMessage(mb, "OnDisable");
                }
            }
        }

        private static void Activated(GameObject g)
        {
            foreach (var c in g.m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || !mb.IsAlive) continue;
                if (!g.activeInHierarchy) return;
                if (!mb.m_Awoken) Awaken(mb);
                else if (mb.m_Enabled && !mb.m_EnableSent)
                {
                    mb.m_EnableSent = true;
                    SendMessage(mb, "OnEnable");
                }
            }
        }

        private static void Awaken(MonoBehaviour mb)
        {
            mb.m_Awoken = true;
            SendMessage(mb, "Awake");
            if (mb.IsAlive && mb.m_Enabled && !mb.m_EnableSent && mb.m_GameObject.activeInHierarchy)
            {
                mb.m_EnableSent = true;
                SendMessage(mb, "OnEnable");
            }
            if (mb.IsAlive) SendMessage(mb, "OnApplicationPause", false);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || !mb.IsAlive || !InScene(mb.m_GameObject) || !mb.m_GameObject.activeInHierarchy) return;
            if (mb.m_Enabled)
            {
                if (!mb.m_Awoken) Awaken(mb);
                else if (!mb.m_EnableSent)
                {
                    mb.m_EnableSent = true;
                    SendMessage(mb, "OnEnable");
                }
            }
            else if (mb.m_EnableSent)
            {
                mb.m_EnableSent = false;
                SendMessage(mb, "OnDisable");
            }
        }

        // ---- destroy ----

        internal static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || !obj.IsAlive) return;
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            if (!s_PendingDestroy.Contains(obj)) s_PendingDestroy.Add(obj);
        }

        internal static void ProcessPendingDestroys()
        {
            while (s_PendingDestroy.Count > 0)
            {
                var batch = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
            Compact();
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || !obj.IsAlive) return;
            var go = obj as GameObject;
            if (go != null) { DestroyGameObject(go); return; }
            var c = obj as Component;
            if (c != null) { DestroyComponent(c); return; }
            obj.m_Destroyed = true;
        }

        private static void DestroyGameObject(GameObject go)
        {
            var tree = Subtree(go);
            bool scene = InScene(go);
            if (scene)
            {
                foreach (var g in tree)
                    foreach (var c in g.m_Components.ToArray())
                    {
                        var mb = c as MonoBehaviour;
                        if (mb == null || !mb.IsAlive) continue;
                        StopAllCoroutines(mb);
                        if (mb.m_EnableSent)
                        {
                            mb.m_EnableSent = false;
                            SendMessage(mb, "OnDisable");
                        }
                    }
                foreach (var g in tree)
                    foreach (var c in g.m_Components.ToArray())
                    {
                        var mb = c as MonoBehaviour;
                        if (mb != null && mb.IsAlive && mb.m_Awoken) SendMessage(mb, "OnDestroy");
                    }
            }
            foreach (var g in tree)
            {
                foreach (var c in g.m_Components)
                {
                    c.m_Destroyed = true;
                    var mb = c as MonoBehaviour;
                    if (mb != null) StopAllCoroutines(mb);
                }
                g.m_Destroyed = true;
            }
            var parent = go.m_Transform.m_Parent;
            if (parent != null) parent.m_Children.Remove(go.m_Transform);
            s_NeedsCompact = true;
        }

        private static void DestroyComponent(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null && InScene(mb.m_GameObject))
            {
                StopAllCoroutines(mb);
                if (mb.m_EnableSent)
                {
                    mb.m_EnableSent = false;
                    SendMessage(mb, "OnDisable");
                }
                if (mb.m_Awoken) SendMessage(mb, "OnDestroy");
                StopAllCoroutines(mb);
            }
            if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
            s_NeedsCompact = true;
        }

        private static void Compact()
        {
            if (!s_NeedsCompact) return;
            s_NeedsCompact = false;
            s_GameObjects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject;
            if (ReferenceEquals(go, null))
            {
                var c = target as Component;
                if (!ReferenceEquals(c, null)) go = c.m_GameObject;
            }
            if (ReferenceEquals(go, null) || !go.IsAlive) return;
            if (go.m_Transform.m_Parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_DontDestroyOnLoad = true;
        }

        // ---- find ----

        internal static int RootSiblingIndex(Transform t)
        {
            int i = 0;
            foreach (var g in s_GameObjects)
            {
                if (g.m_Destroyed || g.m_IsAsset || g.m_Transform.m_Parent != null) continue;
                if (g.m_Transform == t) return i;
                i++;
            }
            return 0;
        }

        internal static GameObject FindGameObject(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            if (name.IndexOf('/') < 0)
            {
                foreach (var g in s_GameObjects)
                    if (!g.m_Destroyed && !g.m_IsAsset && g.name == name && g.activeInHierarchy) return g;
                return null;
            }
            bool rooted = name.StartsWith("/");
            var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (var g in s_GameObjects)
            {
                if (g.m_Destroyed || g.m_IsAsset || g.name != parts[0]) continue;
                if (rooted && g.m_Transform.m_Parent != null) continue;
                var t = parts.Length > 1 ? g.m_Transform.Find(parts[1]) : g.m_Transform;
                if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
            }
            return null;
        }

        internal static List<Component> FindObjectsOfType(Type type)
        {
            var list = new List<Component>();
            foreach (var g in s_GameObjects.ToArray())
            {
                if (g.m_Destroyed || g.m_IsAsset || !g.activeInHierarchy) continue;
                // Only components are searched, so asking for GameObject or another non-component
                // type finds nothing here, whereas Unity's FindObjectsOfType also returns matching
                // GameObjects and other loaded objects.
                foreach (var c in g.m_Components)
                    if (type.IsInstanceOfType(c) && c.IsAlive) list.Add(c);
            }
            return list;
        }

        internal static Object FindObjectOfType(Type type)
        {
            var all = FindObjectsOfType(type);
            return all.Count > 0 ? all[0] : null;
        }

        // ---- whole-world operations ----

        internal static void DestroyRootsForSceneLoad()
        {
            foreach (var g in s_GameObjects.ToArray())
                if (!g.m_Destroyed && !g.m_IsAsset && g.m_Transform.m_Parent == null && !g.m_DontDestroyOnLoad)
                    DestroyNow(g);
            s_PendingDestroy.RemoveAll(o => !o.IsAlive);
            Compact();
        }

        internal static void ResetObjects()
        {
            foreach (var g in s_GameObjects.ToArray())
                if (!g.m_Destroyed && g.m_Transform.m_Parent == null)
                    DestroyNow(g);
            foreach (var g in s_GameObjects) g.m_Destroyed = true;
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_PendingDestroy.Clear();
            s_NeedsCompact = false;
            ResetCoroutines();
        }
    }
}
