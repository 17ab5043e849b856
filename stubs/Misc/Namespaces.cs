// Stand-in for the TMPro and UnityEngine.Rendering namespaces: the game imports them but uses nothing from
// them. A namespace exists in an assembly only through a type, hence the empty marker classes.
namespace TMPro
{
    internal static class StandInNamespace
    {
    }
}

namespace UnityEngine.Rendering
{
    internal static class StandInNamespace
    {
    }
}
