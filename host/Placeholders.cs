using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// Blank stand-ins for what a scene file would have set in the inspector. Fill gives every
    /// serialized field of a component that is still null one placeholder of the field's type:
    /// GameObject: a new child object; Transform: a new child's transform; another component: a new
    /// child with that component added (project components on an inactive child, so nothing of
    /// theirs runs); Sprite, Texture, Material, AudioClip and other assets: blank instances; string:
    /// ""; list or array: empty; a [Serializable] class: a new instance, as Unity's serializer makes.
    /// </summary>
    public static class Placeholders
    {
        private static readonly Assembly StandIns = typeof(GameObject).Assembly;

        public static void Fill(Component component)
        {
            GiveText(component);
            for (var type = component.GetType(); type != null && type.Assembly != StandIns; type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(field)) continue;
                    var value = field.GetValue(component);
                    bool missing = value == null || (value is Object o && o == null);
                    if (!missing) continue;
                    var placeholder = Make(field.FieldType, field.Name, component);
                    if (placeholder != null) field.SetValue(component, placeholder);
                }
            }
        }

        private static bool IsSerialized(FieldInfo field)
        {
            if (field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute))) return false;
            return field.IsPublic || field.IsDefined(typeof(SerializeField));
        }

        private static object Make(Type type, string name, Component owner)
        {
            if (type == typeof(GameObject)) return Child(owner, name, true);
            if (typeof(Transform).IsAssignableFrom(type)) return Child(owner, name, true).transform;
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                bool project = type.Assembly != StandIns;
                var made = Child(owner, name, !project).AddComponent(type);
                GiveText(made);
                return made;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                var asset = Resources.Load("placeholders/" + name, type);
                if (asset != null) return asset;
                try
                {
                    return Activator.CreateInstance(type, true);
                }
                catch (MissingMethodException)
                {
                    return null;
                }
            }
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType) return Activator.CreateInstance(type);
            if (type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                return Activator.CreateInstance(type);
            return null;
        }

        /// <summary>An InputField shows its text on a "Text" child, as a scene's does.</summary>
        private static void GiveText(Component component)
        {
            var input = component as InputField;
            if (input != null && input.textComponent == null) input.textComponent = Child(component, "Text", true).AddComponent<Text>();
        }

        private static GameObject Child(Component owner, string name, bool active)
        {
            var go = new GameObject(name);
            if (!active) go.SetActive(false);
            go.transform.SetParent(owner.transform, false);
            return go;
        }
    }
}
