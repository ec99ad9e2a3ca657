// Stand-in for Unity's UnityEngine.Analytics namespace: src/ imports it but uses nothing from it, so it only has to exist.
namespace UnityEngine.Analytics
{
    // A namespace reaches the referencing assembly only through a type in it; this one is internal and unused.
    internal static class AnalyticsNamespacePlaceholder
    {
    }
}
