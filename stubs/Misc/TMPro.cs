// Stand-in for the TMPro (TextMesh Pro) namespace: the game imports it but uses nothing from it. A
// namespace exists in an assembly only through a type, hence the empty marker class.
namespace TMPro
{
    /// <summary>Keeps the namespace in the assembly.</summary>
    internal static class StandInNamespace
    {
    }
}
