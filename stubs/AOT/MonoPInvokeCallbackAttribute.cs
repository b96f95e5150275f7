// Stand-in for the AOT attribute of the Unity/Mono runtime (not available here).
using System;

namespace AOT
{
    /// <summary>Marks a static method that native code calls back (needed by IL2CPP; a marker here).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
