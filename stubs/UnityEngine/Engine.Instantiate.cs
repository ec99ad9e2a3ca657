// Stand-in for Unity's native Instantiate (not a Unity API): clones a GameObject tree and copies its components' serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static partial class Engine
    {
        private const int MaxSerializationDepth = 7;

        private sealed class RefComparer : IEqualityComparer<Object>
        {
            public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(Object o) { return RuntimeHelpers.GetHashCode(o); }
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(original, null) || !original.IsAlive)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject;
            if (!ReferenceEquals(go, null))
                return CloneGameObject(go, parent, worldPositionStays, null);
            var comp = original as Component;
            if (!ReferenceEquals(comp, null))
            {
                Component result = null;
                CloneGameObject(comp.m_GameObject, parent, worldPositionStays, map => result = (Component)map[comp]);
                return result;
            }
            var copy = original.CloneShallow();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static GameObject CloneGameObject(GameObject original, Transform parent, bool worldPositionStays, Action<Dictionary<Object, Object>> onMapped)
        {
            var map = new Dictionary<Object, Object>(new RefComparer());
            var pairs = new List<KeyValuePair<Component, Component>>();
            var clone = CloneTree(original, map, pairs);
            clone.name = original.name + "(Clone)";
            foreach (var p in pairs) CopySerializedFields(p.Key, p.Value, map);
            if (onMapped != null) onMapped(map);

            var t = clone.m_Transform;
            var ot = original.m_Transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
                if (worldPositionStays)
                {
                    t.position = ot.position;
                    t.rotation = ot.rotation;
                }
            }
            else
            {
                t.localPosition = ot.position;
                t.localRotation = ot.rotation;
            }

            if (InScene(clone.m_Transform.root.m_GameObject))
                foreach (var g in Subtree(clone))
                    if (g.activeInHierarchy) Activated(g);
            return clone;
        }

        private static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var clone = new GameObject(original.name, false);
            clone.tag = original.tag;
            clone.m_ActiveSelf = original.m_ActiveSelf;
            map[original] = clone;
            clone.m_Transform.CopyFrom(original.m_Transform);
            map[original.m_Transform] = clone.m_Transform;
            foreach (var c in original.m_Components)
            {
                if (c is Transform || !c.IsAlive) continue;
                var cc = CreateComponent(clone, c.GetType());
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (var child in original.m_Transform.m_Children)
            {
                var cc = CloneTree(child.m_GameObject, map, pairs);
                cc.m_Transform.m_Parent = clone.m_Transform;
                clone.m_Transform.m_Children.Add(cc.m_Transform);
            }
            return clone;
        }

        private static readonly Assembly s_StandInAssembly = typeof(Engine).Assembly;

        private static void CopySerializedFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            var b = from as Behaviour;
            if (b != null) ((Behaviour)to).m_Enabled = b.m_Enabled;
            for (var t = from.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsCopiedField(f))
                        f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
        }

        private static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object)
                || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(object);
        }

        // Unity copies what it serializes: public fields and [SerializeField] ones of serializable types.
        // The stand-ins' own types (UI and the rest) are copied whole, as Unity copies a built-in
        // component's state, leaving out delegates, readonly fields and outside runtime objects.
        private static bool IsCopiedField(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (f.DeclaringType.Assembly == s_StandInAssembly) return IsStandInCopiedType(f.FieldType, true);
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return IsSerializableType(f.FieldType, true);
        }

        private static bool IsStandInCopiedType(Type t, bool allowCollection)
        {
            if (IsSerializableType(t, allowCollection)) return true;
            if (t.Assembly == s_StandInAssembly && t.IsClass && !typeof(Delegate).IsAssignableFrom(t)) return true;
            if (!allowCollection) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsStandInCopiedType(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsStandInCopiedType(t.GetGenericArguments()[0], false);
            return false;
        }

        internal static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray)
                return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return allowCollection && IsSerializableType(t.GetGenericArguments()[0], false);
            if (t.IsGenericType || t.IsInterface || t.IsAbstract || t.IsPointer) return false;
            if (t.IsValueType && t.Namespace == "UnityEngine") return true;
            if (t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."))) return false;
            return t.IsSerializable;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null plain-class field stays null in the copy here, whereas Unity's serialization
            // gives such a field of a serializable class a new default instance, so it is never
            // null after Instantiate.
            if (value == null) return null;
            var uo = value as Object;
            if (!ReferenceEquals(uo, null))
            {
                Object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            // The copy is built from the value's runtime type, so a derived instance stays
            // derived; Unity, without SerializeReference, serializes a plain class by the field's
            // declared type, so a derived instance would come back as the base type.
            var type = value.GetType();
            var unityEvent = value as UnityEventBase;
            if (unityEvent != null)
            {
                // Unity keeps the persistent calls, a target in the copied tree becoming its copy; runtime listeners are not copied.
                var events = (UnityEventBase)Activator.CreateInstance(type, true);
                foreach (var call in unityEvent.m_PersistentCalls)
                {
                    var target = call.Target as Object;
                    Object mapped;
                    events.m_PersistentCalls.Add(!ReferenceEquals(target, null) && map.TryGetValue(target, out mapped) ? Delegate.CreateDelegate(call.GetType(), mapped, call.Method) : call);
                }
                return events;
            }
            // A struct comes back as a plain value copy, so a list or plain-class field inside it
            // stays shared with the original and an Object reference inside it is not remapped to
            // its clone; Unity rebuilds a serializable struct's fields from serialized data,
            // remapping such references like any other.
            if (type.IsValueType || value is string) return value;
            var array = value as Array;
            if (array != null && array.Rank == 1)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            if (depth < MaxSerializationDepth && !(value is Delegate) && (IsSerializableType(type, false) || type.Assembly == s_StandInAssembly))
            {
                object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true)
                    : RuntimeHelpers.GetUninitializedObject(type);
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (IsCopiedField(f))
                            f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            return value;
        }
    }
}
