// Stand-in for Unity's UnityEngine.Assertions namespace: src/ imports it but uses nothing from it, so it only has to exist.
namespace UnityEngine.Assertions
{
    // A namespace reaches the referencing assembly only through a type in it; this one is internal and unused.
    internal static class AssertionsNamespacePlaceholder
    {
    }
}
