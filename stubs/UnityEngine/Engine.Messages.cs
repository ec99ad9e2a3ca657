// Stand-in for Unity's script message dispatch (not a Unity API): finds Awake, Update, ... by reflection and calls them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static partial class Engine
    {
        private const BindingFlags MessageFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Messages = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        /// <summary>The most derived method of that name taking no argument (or one bool for OnApplicationPause), public or private.</summary>
        internal static MethodInfo FindMessage(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            MethodInfo mi;
            if (s_Messages.TryGetValue(key, out mi)) return mi;
            var args = name == "OnApplicationPause" ? new[] { typeof(bool) } : Type.EmptyTypes;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                mi = t.GetMethod(name, MessageFlags, null, args, null);
                if (mi != null) break;
            }
            s_Messages[key] = mi;
            return mi;
        }

        internal static void SendMessage(MonoBehaviour mb, string name, params object[] args)
        {
            var mi = FindMessage(mb.GetType(), name);
            if (mi == null) return;
            Call(mb, mi, args.Length == 0 ? null : args);
        }

        internal static object Call(object target, MethodInfo mi, object[] args)
        {
            try
            {
                return mi.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return mb.IsAlive && mb.m_Awoken && mb.m_Enabled && InScene(mb.m_GameObject) && mb.m_GameObject.activeInHierarchy;
        }

        /// <summary>Start for every running behaviour that has not had it yet.</summary>
        internal static void RunStarts()
        {
            foreach (var mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started || !Runs(mb)) continue;
                mb.m_Started = true;
                SendMessage(mb, "Start");
            }
        }

        /// <summary>A per-frame message (Update, LateUpdate, FixedUpdate) to every running, started behaviour.</summary>
        internal static void SendToAll(string name)
        {
            foreach (var mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Started || !Runs(mb)) continue;
                var mi = FindMessage(mb.GetType(), name);
                if (mi != null) Call(mb, mi, null);
            }
        }

        internal static void SendApplicationPause(bool paused)
        {
            foreach (var mb in s_Behaviours.ToArray())
                if (Runs(mb)) SendMessage(mb, "OnApplicationPause", paused);
        }
    }
}
