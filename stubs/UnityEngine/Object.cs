// Stand-in for Unity's UnityEngine.Object: lifetime, fake null, Instantiate, Destroy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Object
    {
        private string m_Name = "";
        internal bool m_Destroyed;

        public string name
        {
            get { return GetNameInternal(); }
            set { SetNameInternal(value); }
        }

        internal virtual string GetNameInternal() { return m_Name; }
        internal virtual void SetNameInternal(string value) { m_Name = value ?? ""; }

        /// <summary>True while the object exists (not destroyed).</summary>
        internal virtual bool IsAlive { get { return !m_Destroyed; } }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || !o.IsAlive;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public override bool Equals(object other)
        {
            if (!ReferenceEquals(other, null) && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        internal Object CloneShallow()
        {
            var o = (Object)MemberwiseClone();
            o.m_Destroyed = false;
            return o;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Instantiate(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Engine.Instantiate(original, parent, worldPositionStays);
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Engine.DontDestroyOnLoad(target);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)Engine.FindObjectOfType(typeof(T));
        }
    }
}
