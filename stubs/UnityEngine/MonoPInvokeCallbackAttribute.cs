// Stand-in for Unity's AOT.MonoPInvokeCallbackAttribute (a marker for native callbacks; inert here).
using System;

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
